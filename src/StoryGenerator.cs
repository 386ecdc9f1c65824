/*
 * Lays out one story prefab's dialogue children across the generated map and carries out its
 * outcome when triggered. Start spreads the direct children over random scenes from RoomControl's
 * allScenes, removing each used scene from that shared list, and may instantiate an ending.
 * StoryTrigger gives an optional reward and then acts according to the storyTriggers type. The
 * gamble type also uses Update and RoutineGamble, which share stuffList[0] as the animated gamble
 * object.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.CorgiEngine;

public class StoryGenerator : MonoBehaviour
{
    public bool startAtPlayer;
	public bool reward;
    public GameObject[] ends;

    [Header("List of Stories Trigger")]
    public EnumStoryTriggers storyTriggers;

    public GameObject[] rewardsList;
	public GameObject[] stuffList;
	
	GameObject roomControl;
	GameObject player;
	GameObject mainCamera;

	List<GameObject> dialogues = new List<GameObject>();
	
	// Use this for initialization
	void Start () 
	{
		roomControl = GameObject.Find("RoomControl");
		player = GameObject.FindGameObjectWithTag("Player");
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		// This is RoomControl's own list object, so the removals below also shrink allScenes for
		// every later placement.
		List<GameObject> scenes = roomControl.GetComponent<RoomControl>().allScenes;

		foreach (Transform child in transform)
        {
            dialogues.Add(child.gameObject);
        }


        for (int i = 0; i < dialogues.Count; i ++){

            // With startAtPlayer, the first dialogue goes to the fixed point (0, -5). Every other
            // dialogue gets its own scene and a random horizontal offset of up to 2.
            if (i == 0 && startAtPlayer){
                dialogues[i].transform.position = new Vector2(0f, -5f);
            }else{
                int tempScene = Random.Range(0, scenes.Count);
                Vector2 posDialogue = new Vector2(scenes[tempScene].transform.position.x + Random.Range(-2.0f, 2.0f), scenes[tempScene].transform.position.y);
                dialogues[i].transform.position = posDialogue;
			    scenes.Remove(scenes[tempScene]);
            }
		}

        if(startAtPlayer && ends.Length > 0){
            Instantiate(ends[Random.Range(0, ends.Length)]);
        }
	}

	void Update(){
        if(storyTriggers == EnumStoryTriggers.gamble){
            // While the gamble sprite is showing, it follows the player.
            if(stuffList[0].GetComponent<SpriteRenderer>().enabled){
			    stuffList[0].transform.position = player.transform.position;
            }
        }
	}

	public void StoryTrigger()
	{		
		if(reward){
			Instantiate(rewardsList[Random.Range(0, rewardsList.Length)], player.transform.position, Quaternion.identity);
		}

        if(storyTriggers == EnumStoryTriggers.rasta){
		    StartCoroutine(RoutineStayHigh());
        }
		if(storyTriggers == EnumStoryTriggers.gamble){
			StartCoroutine(RoutineGamble());
		}
		if(storyTriggers == EnumStoryTriggers.hunterWoman){
			// The integer range gives 0 or 1: half the time a reward appears, otherwise
			// stuffList[0] is activated. With reward also set, the player can get a second reward.
			if(Random.Range(0, 2) == 1){
				Instantiate(rewardsList[Random.Range(0, rewardsList.Length)], player.transform.position, Quaternion.identity);
			}else{
				stuffList[0].SetActive(true);
			}
		}
		if(storyTriggers == EnumStoryTriggers.becameMonster){
			player.GetComponent<CharacterBehavior>().Health += 20;
		}
	}

    System.Collections.IEnumerator RoutineStayHigh()
	{
        mainCamera.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = true;
		yield return new WaitForSeconds(60.0f);
        mainCamera.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = false;
    }

	System.Collections.IEnumerator RoutineGamble()
	{
		// The maximum is excluded, so the result is 1 or 2 with equal chance. The same value
		// drives the Animator's gamble parameter.
		var tempRandomN = Random.Range(1, 3);
		if(tempRandomN == 2){
			stuffList[0].GetComponent<SpriteRenderer>().enabled = true;
			stuffList[0].GetComponent<Animator>().SetInteger("gamble", 2);
			yield return new WaitForSeconds(4.0f);
			stuffList[0].GetComponent<SpriteRenderer>().enabled = false;
			stuffList[1].SetActive(true);
			stuffList[1].transform.position = player.transform.position;
			Instantiate(rewardsList[Random.Range(0, rewardsList.Length)], player.transform.position, Quaternion.identity);
		}
		if(tempRandomN == 1){
			stuffList[0].GetComponent<SpriteRenderer>().enabled = true;
			stuffList[0].GetComponent<Animator>().SetInteger("gamble", 1);
			yield return new WaitForSeconds(4.0f);
			stuffList[0].GetComponent<SpriteRenderer>().enabled = false;
			stuffList[2].SetActive(true);
			stuffList[2].transform.position = player.transform.position;
			stuffList[3].SetActive(true);
		}
    }
}
