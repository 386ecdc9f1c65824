/*
 * Shows an interaction prompt while a Player stands in this trigger, and lets a hideout hide the
 * player or an exit door end the level on the Interact button. Update reads the button only while
 * tempPlayer is set, and the trigger callbacks fill in tempPlayer. A hideout prompt appears only
 * while the parent ItemCollide reports isOpen. Hiding deactivates the player object and records
 * this hideout on its CharacterBehavior, and pressing again restores both.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.CorgiEngine;
using UnityEngine.UI;
using UnitySampleAssets.CrossPlatformInput;


public class ArrowUP : MonoBehaviour 
{
    //choque con el player 
    //aparece una flecha arriba con el nombre interactuar

    [Header("Set True if is a Hideout")]
    public bool furn;
    public bool exitDoor;
    public GameObject parentFurn;
    public GameObject hideoutLight;
    [HideInInspector]
    public GameObject tempPlayer;
    public GameObject buttonArrowUp;
    public GameObject buttonAttack;

    bool interactiveButton;
    bool isHide;

    SpriteRenderer sprite;

	void Start () 
    {
        buttonArrowUp = GameObject.FindGameObjectWithTag("ButtonUp");
        buttonAttack = GameObject.FindGameObjectWithTag("ButtonAttack");
        sprite = gameObject.GetComponent<SpriteRenderer>();
        sprite.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
    {

        if (furn || exitDoor)
        {
            if (tempPlayer != null)
            {
                interactiveButton = CrossPlatformInputManager.GetButtonDown("Interact");
                if (interactiveButton)
                    ActivePlayer();
            }
        }
	}

    void OnTriggerEnter2D(Collider2D icollide)
    {
        // The hideout prompt shows on entry only if the parent ItemCollide is open, and any other
        // trigger shows it at once. The up-button image changes only when PlayerPrefs Mobile is 0.
        if ((icollide.transform.tag == "Player" && !furn) || (icollide.transform.tag == "Player" && GetComponentInParent<ItemCollide>().isOpen))
        {
            sprite.enabled = true;
            if(PlayerPrefs.GetInt("Mobile") == 0)
                buttonArrowUp.GetComponent<Image>().enabled = true;
        }
    }

     void OnTriggerStay2D(Collider2D icollide)
    {
        if (icollide.transform.tag == "Player")
        {
            // This is checked on every stay callback, so the prompt goes away if the hideout
            // closes while the player is still inside.
            if (furn && !GetComponentInParent<ItemCollide>().isOpen)
            {
                sprite.enabled = false;
                if (PlayerPrefs.GetInt("Mobile") == 0)
                    buttonArrowUp.GetComponent<Image>().enabled = false;
            }
            

            if (!furn || (GetComponentInParent<ItemCollide>().isOpen))
            {
                sprite.enabled = true;
                if (PlayerPrefs.GetInt("Mobile") == 0)
                    buttonArrowUp.GetComponent<Image>().enabled = true;

                tempPlayer = icollide.gameObject;
                // interactiveButton is the value Update read last. isHide stops a second hide
                // until RoutineCanHide clears it.
                if (furn && interactiveButton && !isHide)
                    HidePlayer();
            }
        }

    }


    void OnTriggerExit2D(Collider2D icollide)
    {
        if (icollide.transform.tag == "Player")
        {
            sprite.enabled = false;
            if (PlayerPrefs.GetInt("Mobile") == 0)
                buttonArrowUp.GetComponent<Image>().enabled = false;

            // Clearing tempPlayer stops Update from reading Interact once the player has left.
            if((furn || exitDoor) && tempPlayer != null)
                tempPlayer = null;
        }
    }


    public void ActivePlayer()
    {
        // An inactive player counts as hidden here. It is made active again, currentHideout is
        // cleared, attack raycasts are restored and the furniture is toggled back.
        if (!tempPlayer.activeSelf)
        {
            tempPlayer.SetActive(true);
            tempPlayer.GetComponent<CharacterBehavior>().currentHideout = null;
            if(buttonAttack != null)
                buttonAttack.GetComponent<Image>().raycastTarget = true;
            GetComponentInParent<ItemCollide>().FurnInteract();
            hideoutLight.SetActive(false);
            // The 0.2 s delay keeps the same press that unhid the player from hiding it again at
            // once in OnTriggerStay2D.
            StartCoroutine(RoutineCanHide());
        }
        if (exitDoor)
        {
            // An exit door shows deathSplash2, turns off the Parry object and then hides the
            // player through the same path as a hideout.
            GameObject.Find("UICamera").GetComponent<GUIManager>().deathSplash2.SetActive(true);
            GameObject.Find("Parry").SetActive(false);
            HidePlayer();
        }
    }


    void HidePlayer()
    {
        isHide = true;
        if (buttonAttack != null)
            buttonAttack.GetComponent<Image>().raycastTarget = false;
        tempPlayer.GetComponent<CharacterMelee>().isRecSta = false;
        // Deactivating the player is what hides it, and ActivePlayer later reads activeSelf to
        // tell that it is hidden.
        tempPlayer.SetActive(false);
        GetComponentInParent<ItemCollide>().FurnInteract();
        GetComponentInParent<ItemCollide>().CancelCollision();

        tempPlayer.GetComponent<CharacterBehavior>().currentHideout = parentFurn;
        hideoutLight.SetActive(true);
    }

    IEnumerator RoutineCanHide()
    {
        yield return new WaitForSeconds(0.2f);
        isHide = false;
    }
}
