/*
 * Supervises level generation and then populates the finished map. Rooms raise currentRooms and
 * scene objects add themselves to allScenes. RoutineEndMapGenerator polls allScenes every half
 * second; once it stops growing, it reloads the level if there are too few rooms and otherwise
 * runs GenerateStory. GenerateStory places the exit, story, monster, animals, familiars, chest,
 * trophies and fills, removing used scenes from allScenes so later placements skip them, then
 * fades the load screen. RoutineLoadFail reloads the level if that screen is still opaque after a
 * timeout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;

public class RoomControl : MonoBehaviour
{
	[Header("Set the min & max amount of rooms")]
	public int maxRooms;
	public int minRooms;
	public int currentRooms;
    [HideInInspector]
    public bool mapGeneratioDone;
	
	public Image loadScreen;
	public Text loadScreenText;
	
	public GameObject ASMusic;

	public GameObject[] stuff;
	public GameObject[] exits;
	public GameObject[] exitKey;
	public GameObject[] rareProps;
	public GameObject[] trophy;
	public GameObject[] monsters;
	public GameObject[] animals;
	public GameObject[] familiars;

	public GameObject[] storyBegins;
	public GameObject[] storyFills;
		
	[HideInInspector]
	public List<GameObject> allScenes = new List<GameObject>();

	[HideInInspector]
	public List<GameObject> furns = new List<GameObject>();
	
	bool startingOver;
	
	// Use this for initialization
	void Start () 
	{
        currentRooms = 0;
		StartCoroutine(RoutineEndMapGenerator());
		StartCoroutine(RoutineLoadFail());
	}
	
	void GenerateStory(){
        mapGeneratioDone = true;
        
        CheckWalls();
		GenerateExit();
		
		if(storyBegins.Length > 0){
		Instantiate(storyBegins[Random.Range(0, storyBegins.Length)]);
		}
        InstantiateMonster();
		
		
		// Animals, familiars, chest, trophies and fills appear only when storyBegins is not empty;
		// the exit and the monster are placed regardless.
		if(storyBegins.Length > 0){
		GenerateAnimals();
		GenerateFamiliars();
		GenerateChest();
		GenerateTrophy();
		GenerateFills();
		}
		
		StartCoroutine(CorgiTools.FadeImage(loadScreen, 3, new Color(0,0,0,0)));
		StartCoroutine(CorgiTools.FadeText(loadScreenText, 3, new Color(1,1,1,0)));
		ASMusic.SetActive(true);
    }
	
	void InstantiateMonster(){
        Instantiate(monsters[Random.Range(0, monsters.Length)], allScenes[Random.Range(0, allScenes.Count)].transform.position, Quaternion.identity);  
	}
	
	void GenerateAnimals(){
		// Integer division sets the count: 12 scenes give 2 animals and fewer than 5 give none.
		// Scenes are not removed here, so several animals can share one.
		for(int i = 0; i < allScenes.Count/5; i ++){
			int tempAnimal = Random.Range(0, animals.Length);
			GameObject whereScene = allScenes[Random.Range(0, allScenes.Count)];
	        Instantiate(animals[tempAnimal], whereScene.transform.position, Quaternion.identity);
		}
	}
	
	void GenerateFamiliars(){
		// One familiar per 8 scenes, so 17 scenes give 2.
		for (int i = 0; i < allScenes.Count/8; i++)
		{
			int tempFamiliar = Random.Range(0, familiars.Length);
			GameObject whereScene = allScenes[Random.Range(0, allScenes.Count)];
			Instantiate(familiars[tempFamiliar], whereScene.transform.position, Quaternion.identity);
		}
	}

	void GenerateChest(){
		int tempScene = Random.Range(0, allScenes.Count);
		Vector2 posChest = new Vector2(allScenes[tempScene].transform.position.x + Random.Range(-2.0f, 2.0f), allScenes[tempScene].transform.position.y);
		// Dropping the chest's scene from allScenes keeps trophies and fills from choosing it.
		allScenes.Remove(allScenes[tempScene]);
		GameObject tempChest = (GameObject)Instantiate(stuff[0], posChest, Quaternion.identity);
		tempChest.GetComponentInChildren<ItemCollide>().itemInside = rareProps[Random.Range(0, rareProps.Length)];
		
		int tempFurn = Random.Range(0, furns.Count);
		// The furniture entry that gets stuff[1] leaves furns, so no later pick overwrites its
		// item.
		furns[tempFurn].GetComponent<ItemCollide>().itemInside = stuff[1];
		furns.Remove(furns[tempFurn]);
	}

	void GenerateTrophy(){
		for(int i = 0; i < 3; i ++){
			float tempChance = Random.Range(0.0f, 1.0f);

			// Three independent rolls, each passing about 40% of the time, give zero to three
			// trophies, and scenes may repeat.
			if(tempChance > 0.6f){
				GameObject tempScene = allScenes[Random.Range(0, allScenes.Count)];			
				Vector2 posTrophy = new Vector2(tempScene.transform.position.x + Random.Range(-2.0f, 2.0f), tempScene.transform.position.y);
				Instantiate(trophy[Random.Range(0, trophy.Length)], posTrophy, Quaternion.identity);
			}
		}
	}
	
	void GenerateFills(){
		for(int i = 0; i < allScenes.Count/5; i ++){
			int tempFill = Random.Range(0, storyFills.Length);
			GameObject whereScene = allScenes[Random.Range(0, allScenes.Count)];
			Vector2 posFil = new Vector2(whereScene.transform.position.x + Random.Range(-2.0f, 2.0f), whereScene.transform.position.y);
	        Instantiate(storyFills[tempFill], posFil, Quaternion.identity);
		}
	}

	/// <summary>
	/// Redraws until the chosen scene's room has an inactive up door. With no such scene the level
	/// reloads.
	/// </summary>
	void GenerateExit(){
		// Every retry redraws the exit type and both scene indices.
		int tempExit = Random.Range(0, exits.Length);
		int tempScene1 = Random.Range(0, allScenes.Count);
		int tempScene2 = Random.Range(0, allScenes.Count);

		if(allScenes[tempScene1].GetComponentInParent<RandomRoom>().doorUp.activeSelf){
			if(allScenes.Exists(scene => !scene.GetComponentInParent<RandomRoom>().doorUp.activeSelf)){
				GenerateExit();
			}else{
				Application.LoadLevel(Application.loadedLevel);
			}
		}else{
		GameObject exitScene = allScenes[tempScene1];
		GameObject exitTemp = (GameObject)Instantiate(exits[tempExit], allScenes[tempScene1].transform.position, Quaternion.identity);

		if(tempExit == 0){
			exitTemp.GetComponentInChildren<ItemCollide>().keyCode = "100";
			// The key goes into the upper half of furns: with 10 entries the index is 5 to 9.
			int furnTemp = Random.Range(furns.Count/2, furns.Count);
			furns[furnTemp].GetComponent<ItemCollide>().itemInside = exitKey[tempExit];
			furns.Remove(furns[furnTemp]);
		}
		
		if(tempExit == 1){
			int number1 = Random.Range(0, 5);
			int number2 = Random.Range(0, 5);
			// Each digit is 0 to 4, so the code has two characters, such as "31"; the helper's
			// dialogue below shows the same digits.
			exitTemp.GetComponentInChildren<ItemCollide>().keyCode = number1.ToString() + number2.ToString();
			// The key object stands in scene tempScene2, 1.5 right of its centre.
			Vector2 posExitKey = new Vector2(allScenes[tempScene2].transform.position.x + 1.5f, allScenes[tempScene2].transform.position.y);
			GameObject exitKeyTemp = (GameObject)Instantiate(exitKey[tempExit], posExitKey, Quaternion.identity);
			// The key object's first child becomes the exit's special effect.
			exitTemp.GetComponentInChildren<ItemCollide>().specialEffect = exitKeyTemp.transform.GetChild(0).gameObject;
			allScenes.Remove(allScenes[tempScene2]);

			int tempHelper = Random.Range(0, allScenes.Count);		
			Vector2 posHelper = new Vector2(allScenes[tempHelper].transform.position.x + Random.Range(-2.0f, 2.0f), allScenes[tempHelper].transform.position.y);			
			GameObject helper = (GameObject)Instantiate(stuff[2], posHelper, Quaternion.identity);
			helper.GetComponentInChildren<DialogueZone>().Dialogue[0] = "Door Code: " + number1.ToString() + number2.ToString();
		}
		// Removed by reference rather than by index because removing tempScene2 may have shifted
		// the indices. If both draws picked the same scene, it is already gone and this removal
		// finds nothing.
		allScenes.Remove(exitScene);
		}
	}

	void CheckWalls(){
		for (int i = 0; i < allScenes.Count; i++)
		{
			allScenes[i].GetComponentInParent<RandomRoom>().doorUp.GetComponent<Entrances>().CheckWall();
			allScenes[i].GetComponentInParent<RandomRoom>().doorLeft.GetComponent<Entrances>().CheckWall();
			allScenes[i].GetComponentInParent<RandomRoom>().doorRight.GetComponent<Entrances>().CheckWall();
		}
	}

	public void InstatiateFamiliar()
	{		
			int tempFamiliar = Random.Range(0, familiars.Length);
			GameObject whereScene = allScenes[Random.Range(0, allScenes.Count)];			
			Instantiate(familiars[tempFamiliar], whereScene.transform.position, Quaternion.identity);		
	}

	IEnumerator RoutineLoadFail(){

		// The first check, at 5 seconds, applies when the Mobile preference is 1; the second, 10
		// seconds after start, applies when it is 0. Either one reloads only while the load screen
		// alpha is at least 1, and GenerateStory starts fading that alpha toward 0.
		yield return new WaitForSeconds(5);

		if(PlayerPrefs.GetInt("Mobile") == 1){
			if(loadScreen.color.a >= 1){
				Application.LoadLevel(Application.loadedLevel);
			}
		}

		yield return new WaitForSeconds(5);

		if(PlayerPrefs.GetInt("Mobile") == 0){
			if(loadScreen.color.a >= 1){
				Application.LoadLevel(Application.loadedLevel);
			}
		}
	}

	IEnumerator RoutineEndMapGenerator(){
		
		// Growth is measured over 0.5 seconds, and a new coroutine repeats the check until the
		// count holds still. Example: 8 scenes then 11 restarts the check; 11 then 11 ends
		// generation.
		int beforeGeneration = allScenes.Count;
		yield return new WaitForSeconds(0.5f);
		int currentGeneration = allScenes.Count;

		if(beforeGeneration == currentGeneration){
			if(currentRooms < minRooms){
				Application.LoadLevel(Application.loadedLevel);
			}else{
				GenerateStory();
			}
		}else{
			StartCoroutine(RoutineEndMapGenerator());
		}
	}
}
