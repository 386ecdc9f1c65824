/*
 * Drives one interactable scene object, which may be furniture, a pickup, a trophy, a lock or a
 * main-menu control, with the serialized flags and the two enums choosing its role. Start finds
 * shared scene objects by tag or name, registers empty storage furniture with RoomControl and
 * picks the specialEffect target for trophies and keys. The 2D trigger callbacks write this object
 * into the Props component on the interact button, the shared slot that holds what the player
 * would act on. FurnInteract toggles isOpen and runs whichever branches the flags select, so one
 * call can spawn contents, heal, unlock, cycle a digit, change PlayerPrefs or load a scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using MoreMountains.CorgiEngine;
using UnityEngine.SceneManagement;

public class ItemCollide : MonoBehaviour
{
    /// <summary>
    /// True for furniture the player searches; it changes how the interact slot is claimed and
    /// released in the trigger callbacks and stops Start from rolling a durability.
    /// </summary>
    public bool furn;
    /// <summary>
    /// Together with an empty itemInside at Start, this adds the object to RoomControl's furns
    /// list.
    /// </summary>
    public bool canKeepItem;
    /// <summary>
    /// When set, any other Furn-tagged object overlapping this trigger is deactivated and this
    /// object's Rigidbody2D is removed.
    /// </summary>
    public bool destroyOthersFurns;
    /// <summary>
    /// On open, ActivePlayer is called on specialEffect's ArrowUP component when that component
    /// holds a tempPlayer.
    /// </summary>
    public bool hideout;
    public bool isMainScreen;
    public bool isSpecialItem;

    public Sprite spriteOpen;
    public Sprite spriteClose;
    public GameObject dialogues;


    [HideInInspector]
    public bool isGetIt;
    [HideInInspector]
    public bool isOpen;
    [HideInInspector]
    public GameObject itemInside;
    public int rank;

    public GameObject itemCapsule;

    public Vector2 standardPosition;


    [HideInInspector]
    public float searchBar;

    public float weight;

    [HideInInspector]
    public float durability;

    public AudioClip attackSFX;

    /// <summary>
    /// Found once in Start; interactions read and write the Props component on this object.
    /// </summary>
    private GameObject interactButton;
    private GameObject roomControl;
    private GameObject player;

    /// <summary>
    /// The target depends on the role: a UI Image for trophies and keys, a Text for furnKey digits,
    /// an AudioSource holder for the radio, the lighter's flame, or a Code object whose children
    /// hold the digits of a combination.
    /// </summary>
    public GameObject specialEffect;
    public EnumSpecialItens specialIntensEnum;
    public MainScreenEnum MSEnum;
    /// <summary>
    /// PlayerPrefs key set to 1 once this trophy is collected; a non-empty value also makes Start
    /// point specialEffect at the Trophy object.
    /// </summary>
    public string tronphyName;
    /// <summary>
    /// For furnKey, a digit string from 0 to 4; for needKey, either the combination compared
    /// against the Code object or the value that selects which key icon to check.
    /// </summary>
    public string keyCode;

    private SpriteRenderer spriteGameObject;
    /// <summary>
    /// The first child, shown only while the player overlaps this object and it holds the interact
    /// slot.
    /// </summary>
    private GameObject textMainScreen;

    // Use this for initialization
    void Start()
    {
        interactButton = GameObject.FindGameObjectWithTag("ButtonInteract");
        spriteGameObject = GetComponent<SpriteRenderer>();
        player = GameObject.FindGameObjectWithTag("Player");
        roomControl = GameObject.Find("RoomControl");

        // Only furniture with no preset contents is registered.
        if (canKeepItem == true && itemInside == null)
        {
            roomControl.GetComponent<RoomControl>().furns.Add(this.gameObject);
        }

        // Main-screen controls without a trophy name, and all trophies, keep their label in the
        // first child, so that child must exist for them.
        if ((MSEnum != MainScreenEnum.none && tronphyName == string.Empty) || specialIntensEnum == EnumSpecialItens.tronphy)
        {
            textMainScreen = transform.GetChild(0).gameObject;
        }

        if (specialIntensEnum == EnumSpecialItens.tronphy)
        {
            // Trophies start as black silhouettes and turn white once the PlayerPrefs value under
            // tronphyName is 1; OnTriggerStay2D hides the label while the red channel is 0.
            GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 255);

            if (PlayerPrefs.GetInt(tronphyName, 0) == 1)
            {
                GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 255);
            }
                        
        }

        if (tronphyName != string.Empty)
        {
            specialEffect = GameObject.Find("Trophy");
        }

        // Digit furniture always starts at 0, whatever keyCode was serialized.
        if (specialIntensEnum == EnumSpecialItens.furnKey)
        {
            keyCode = "0";
        }

        // A locked item with one of these codes is tied to the matching key icon; FurnInteract
        // unlocks it only while that image's alpha is above 0.
        if(specialIntensEnum == EnumSpecialItens.needKey)
        {
            if(keyCode == "100")
            {
                specialEffect = GameObject.Find("BugKey");

            }

            if (keyCode == "000")
            {
                specialEffect = GameObject.Find("PurpleKey");
            }
        }

        if (furn == false)
        {
            // Rolled once per instance; DurabilityLoss explains how many hits this allows.
            durability = Random.Range(0.4f, 1f);
        }
    }

    void Update()
    {
        // Runs every frame so the flame follows pickup state and facing.
        if(specialIntensEnum == EnumSpecialItens.lighter)
        {
            SpecialItemLighter();
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.transform.tag == "Player" && isGetIt == false)
        {
            // Claims the shared slot on entry, even over an object already held there; items
            // already picked up do not claim it.
            interactButton.GetComponent<Props>().prop = this.gameObject;
        }
        
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.transform.tag == "Player")
        {
            // Non-furniture releases the slot without checking who holds it; furniture releases it
            // only when it is the holder, matched by name, so another object with the same name
            // counts as the holder.
            if (furn == false)
            {
                interactButton.GetComponent<Props>().prop = null;
            }
            if (interactButton.GetComponent<Props>().prop != null && furn == true && interactButton.GetComponent<Props>().prop.name == this.gameObject.name)
            {
                interactButton.GetComponent<Props>().prop = null;
            }
            if(textMainScreen != null)
            {
                textMainScreen.SetActive(false);
            }
        }
        
    }

    void OnTriggerStay2D(Collider2D col)
    {
        // Furniture claims the slot only while it is empty, so the first overlapped piece keeps it
        // until the player leaves; searchBar restarts with each claim.
        if (col.transform.tag == "Player" && furn == true && interactButton.GetComponent<Props>().prop == null)
        {
            searchBar = 0;
            interactButton.GetComponent<Props>().prop = this.gameObject;
        }

        if(col.transform.tag == "Player" && textMainScreen != null)
        {
            // The label shows only while this object holds the slot and is not a black silhouette.
            if(interactButton.GetComponent<Props>().prop.name != this.gameObject.name || GetComponent<SpriteRenderer>().color.r == 0)
            {
                textMainScreen.SetActive(false);
            }
            else
            {
                textMainScreen.SetActive(true);
            }
        }

        if(destroyOthersFurns == true)
        {
            // For example, if two pieces overlap, the other one is hidden rather than destroyed,
            // and this one loses its Rigidbody2D on the first such overlap.
            if(col.transform.tag == "Furn" && col.gameObject.name != this.gameObject.name)
            {
                col.gameObject.SetActive(false);
                Destroy(this.gameObject.GetComponent<Rigidbody2D>());
            }
        }
    }

    /// <summary>
    /// Clears the shared slot whichever object holds it.
    /// </summary>
    public void CancelCollision()
    {
        interactButton.GetComponent<Props>().prop = null;
    }

    public void FurnInteract()
    {
        // The closed branch runs every matching role branch in sequence, so flags combine. The
        // medkit, bandage and key branches call Destroy, which Unity defers to the end of the
        // frame, so later branches in the same call still run.
        if (isOpen == false)
        {
            // Locked items skip the plain open here; they open only in the needKey branch below.
            if (specialIntensEnum != EnumSpecialItens.needKey)
            {

                spriteGameObject.sprite = spriteOpen;
                isOpen = true;
                SoundManager.Instance.PlaySound(attackSFX, transform.position);
                
                if (itemInside != null && specialIntensEnum != EnumSpecialItens.needKey)
                {
                    StartCoroutine(RoutineInstantiatedProp());
                }
            }

            // A trophy on the trophies screen returns to the main scene. Any other item with this
            // screen value is a collectible: it hides, flashes the Trophy image white, fades it
            // out over 3 seconds, saves the flag and loses its collider so it cannot be collected
            // again.
            if (MSEnum == MainScreenEnum.tronphy)
            {
                if(specialIntensEnum == EnumSpecialItens.tronphy)
                {
                    SceneManager.LoadScene("MainScene");
                }
                else
                {
                    spriteGameObject.enabled = false;
                    interactButton.GetComponent<Props>().prop = null;
                    specialEffect.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    StartCoroutine(CorgiTools.FadeImage(specialEffect.GetComponent<Image>(), 3.0f, new Color(1, 1, 1, 0)));
                    StartCoroutine(RoutineCheckFade());
                    PlayerPrefs.SetInt(tronphyName, 1);
                    Destroy(GetComponent<BoxCollider2D>());
                }
            }

            if (hideout == true)
            {
                if (specialEffect.GetComponent<ArrowUP>().tempPlayer != null)
                {
                    specialEffect.GetComponent<ArrowUP>().ActivePlayer();
                }
            }

            // A medkit heals 2 and a bandage heals 1, and each is consumed.
            if (specialIntensEnum == EnumSpecialItens.medkit)
            {
                player.GetComponent<CharacterBehavior>().GiveHealth(2, this.gameObject);

                Destroy(this.gameObject);
            }

            if (specialIntensEnum == EnumSpecialItens.bandage)
            {
                player.GetComponent<CharacterBehavior>().GiveHealth(1, this.gameObject);

                Destroy(this.gameObject);
            }

            // Picking up a key makes its icon visible, which is the alpha check a needKey item
            // relies on.
            if(specialIntensEnum == EnumSpecialItens.key)
            {
                if (keyCode == "100")
                {
                    specialEffect = GameObject.Find("BugKey");

                }

                if (keyCode == "000")
                {
                    specialEffect = GameObject.Find("PurpleKey");
                }

                specialEffect.GetComponent<Image>().color = new Color(255, 255, 255, 255);

                Destroy(this.gameObject);
            }

            if(specialIntensEnum == EnumSpecialItens.needKey)
            {
                // Combination lock: the Code object's keyCode is rebuilt by joining its children's
                // keyCodes in transform order, so children at 1, 4 and 0 give "140", and the
                // result is compared with this item's keyCode.
                if(specialEffect != null && specialEffect.name == "Code")
                {
                    specialEffect.GetComponent<ItemCollide>().keyCode = string.Empty;

                    foreach (Transform child in specialEffect.transform)
                    {
                        specialEffect.GetComponent<ItemCollide>().keyCode = specialEffect.GetComponent<ItemCollide>().keyCode + child.GetComponent<ItemCollide>().keyCode;
                    }

                    if (specialEffect.GetComponent<ItemCollide>().keyCode == keyCode)
                    {
                        transform.GetChild(0).gameObject.SetActive(true);
                        spriteGameObject.sprite = spriteOpen;
                        isOpen = true;
                        SoundManager.Instance.PlaySound(attackSFX, transform.position);
                        dialogues.SetActive(false);
                    }
                    else
                    {
                        // On a wrong code, the DialogueZone's collider is re-enabled if the
                        // dialogue object is active and the zone is activable.
                        if (dialogues.activeSelf == true && GetComponentInChildren<DialogueZone>()._activable)
                        {
                            dialogues.GetComponent<DialogueZone>()._boxCollider.enabled = true;
                        }
                    }

                    // Returning here skips the furnKey and main-screen branches for combination
                    // locks.
                    return;
                }
                else
                {
                    // Using the key makes its icon transparent, so the same icon no longer passes
                    // this check for another lock.
                    if (specialEffect.GetComponent<Image>().color.a > 0)
                    {
                        if (transform.childCount > 0)
                        {
                            transform.GetChild(0).gameObject.SetActive(true);
                        }

                        specialEffect.GetComponent<Image>().color = new Color(255, 255, 255, 0);
                        spriteGameObject.sprite = spriteOpen;
                        isOpen = true;
                        SoundManager.Instance.PlaySound(attackSFX, transform.position);
                        dialogues.SetActive(false);
                        if (itemInside != null)
                        {
                            StartCoroutine(RoutineInstantiatedProp());
                        }
                    }
                    else
                    {
                        if (dialogues.activeSelf == true && GetComponentInChildren<DialogueZone>()._activable)
                        {
                            dialogues.GetComponent<DialogueZone>()._boxCollider.enabled = true;
                        }
                    }
                }
            }

            if (specialIntensEnum == EnumSpecialItens.furnKey)
            {
                if(keyCode == string.Empty)
                {
                    keyCode = "0";
                }

                // The digit cycles from 0 to 4 and wraps: 4 becomes 5, which resets to 0, and an
                // empty code becomes 1. Both the open and close paths advance it, so each
                // interaction steps the digit once.
                int key = int.Parse(keyCode);

                key++;

                if(key > 4)
                {
                    key = 0;
                }

                keyCode = key.ToString();

                specialEffect.GetComponent<Text>().text = keyCode;
            }

            if (MSEnum == MainScreenEnum.PCMainScreen)
            {
                specialEffect.SetActive(true);

                // A Tutorial value of 0 marks the first run: it is set to 1 and a tutorial scene
                // loads, chosen by Mobile. On later runs, Mobile 1 shows dialogues and loads the
                // web level through PlayWeb after 2 seconds; any other value loads Ads.
                if(PlayerPrefs.GetInt("Tutorial") == 0)
                {
                    PlayerPrefs.SetInt("Tutorial", 1);

                    if (PlayerPrefs.GetInt("Mobile") == 0)
                    {
                        SceneManager.LoadScene("Tutorial");
                    }
                    else
                    {
                        SceneManager.LoadScene("WebTutorial");
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("Mobile") == 1)
                    {
                        dialogues.SetActive(true);
                        Invoke("PlayWeb", 2f);
                    }
                    else
                    {
                        SceneManager.LoadScene("Ads");
                    }
                }
            }

            if (MSEnum == MainScreenEnum.TronphyMainScreen)
            {
                SceneManager.LoadScene("Tronphy");
            }

            if (MSEnum == MainScreenEnum.TronphyTronphiesScreen)
            {
                SceneManager.LoadScene("MainScene");
            }

            if(MSEnum == MainScreenEnum.PosterMainScreen)
            {
                // The poster marks the tutorial as seen and loads the tutorial scene chosen by
                // Mobile.
                PlayerPrefs.SetInt("Tutorial", 1);

                if (PlayerPrefs.GetInt("Mobile") == 0)
                {
                    specialEffect.SetActive(true);
                    SceneManager.LoadScene("Tutorial");
                }
                else
                {
                    SceneManager.LoadScene("WebTutorial");
                }

            }

            if(MSEnum == MainScreenEnum.bedMainScreen)
            {
                Application.Quit();
            }

            if(MSEnum == MainScreenEnum.radioMainScreen)
            {
                // Opening mutes the music and saves 1; closing unmutes it and saves 0.
                specialEffect.GetComponent<AudioSource>().mute = true;
                PlayerPrefs.SetInt("music", 1);
            }

            if (MSEnum == MainScreenEnum.cameraMainScreen)
            {
                // Opening saves 1 and turns off the three camera effects; closing saves 0 and
                // turns them back on.
                PlayerPrefs.SetInt("CamEffect", 1);

                GameObject mainCam = GameObject.FindGameObjectWithTag("MainCamera");
                mainCam.GetComponent<VignetteAndChromaticAberration>().enabled = false;
                mainCam.GetComponent<NoiseAndScratches>().enabled = false;
                mainCam.GetComponent<BloomOptimized>().enabled = false;

            }
        }
        else
        {
            // Closing restores the closed sprite and undoes the settings that opening changed.
            spriteGameObject.sprite = spriteClose;
            isOpen = false;

            if (MSEnum == MainScreenEnum.tronphy && specialIntensEnum == EnumSpecialItens.tronphy)
            {
                SceneManager.LoadScene("MainScene");
            }

            if (MSEnum == MainScreenEnum.radioMainScreen)
            {
                specialEffect.GetComponent<AudioSource>().mute = false;
                PlayerPrefs.SetInt("music", 0);
            }

            if (MSEnum == MainScreenEnum.cameraMainScreen)
            {
                PlayerPrefs.SetInt("CamEffect", 0);

                GameObject mainCam = GameObject.FindGameObjectWithTag("MainCamera");
                mainCam.GetComponent<VignetteAndChromaticAberration>().enabled = true;
                mainCam.GetComponent<NoiseAndScratches>().enabled = true;
                mainCam.GetComponent<BloomOptimized>().enabled = true;
            }

            if (specialIntensEnum == EnumSpecialItens.furnKey)
            {
                if (keyCode == string.Empty)
                {
                    keyCode = "0";
                }

                int key = int.Parse(keyCode);

                key++;

                if (key > 4)
                {
                    key = 0;
                }

                keyCode = key.ToString();

                specialEffect.GetComponent<Text>().text = keyCode;

                SoundManager.Instance.PlaySound(attackSFX, transform.position);
            }
        }
    }

    private void SpecialItemLighter()
    {
        // The flame shows only while the item is held and turns with the player's facing: x scale
        // 1 gives a 70 degree yaw and -1 gives 270; any other scale keeps the last rotation.
        if(isGetIt == true)
        {
            specialEffect.SetActive(true);

            if (player.transform.localScale.x == 1)
            {
                specialEffect.transform.rotation = Quaternion.Euler(0, 70, 0);
            }

            if (player.transform.localScale.x == -1)
            {
                specialEffect.transform.rotation = Quaternion.Euler(0, 270, 0);
            }
        }

        if(isGetIt == false)
        {
            specialEffect.SetActive(false);
        }
    }

    public void DurabilityLoss()
    {
        // Each hit costs 0.2, and Start sets the starting durability between 0.4 and 1, so a
        // throwable breaks after 2 to 5 hits. It is thrown with force 200 from its owner's hand
        // as it is destroyed.
        durability = durability - 0.2f;
        // Only non-furniture breaks. It is thrown by the PropsEnemy on its MeleeWeapon owner when
        // there is one, otherwise by the interact button's Props.
        if (furn == false && durability <= 0)
        {
            PropsEnemy ownerHands = GetComponent<MeleeWeapon>().Owner.GetComponent<PropsEnemy>();
            if (ownerHands != null)
                ownerHands.ThrowObject(200);
            else
                interactButton.GetComponent<Props>().ThrowObject(200);
            // Stops RoutineThrowProp if it was started by that name before the object is removed.
            StopCoroutine("RoutineThrowProp");
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Invoked by name 2 seconds after the play control is used with Mobile set to 1.
    /// </summary>
    void PlayWeb()
    {
        SceneManager.LoadScene("WebMinimalLevel");
    }

    IEnumerator RoutineInstantiatedProp()
    {
        // The collider is solid for 0.25 seconds while the contents spawn at this position, then
        // becomes a trigger again; clearing itemInside first means a later open spawns nothing.
        GetComponent<BoxCollider2D>().isTrigger = false;
        Instantiate(itemInside, transform.position, Quaternion.identity);
        itemInside = null;
        yield return new WaitForSeconds(0.25f);
        GetComponent<BoxCollider2D>().isTrigger = true;
    }

    public IEnumerator RoutineThrowProp()
    {
        // Half a second after a throw, a surviving prop's MeleeWeapon gets the mask for the layer
        // named Nothing; broken props are left unchanged.
        yield return new WaitForSeconds(0.5f);
        if(durability > 0)
        {
            GetComponent<MeleeWeapon>().CollisionMask = LayerMask.GetMask("Nothing");
        }
    }

    public IEnumerator RoutineCheckFade()
    {
        // Runs alongside the 3 second fade and forces the Trophy image fully transparent
        // afterwards if any alpha remains.
        yield return new WaitForSeconds(3f);
        if(specialEffect.GetComponent<Image>().color.a > 0)
        {
            specialEffect.GetComponent<Image>().color = new Color(255, 255, 255, 0);
        }
    }
}
