/*
 * Furnishes one room scene at start: unless it sits under the main room, it registers itself with
 * the RoomControl object. When the prefab lists allow, it then places two different furniture
 * pieces, two wall decorations and up to two lights as its children, and may store a prop in
 * furniture able to hold one. Start sets the order: furniture through RandomNumber, which hands
 * each piece to PropGenerate, then walls, then lights. Every position is an offset from this
 * object's position.
 */
using UnityEngine;
using System.Collections;

public class RandomObjects : MonoBehaviour
{
	[Header("Set the name of the Room")]
	public string roomName;
	
	[Header("Set the light")]
	public GameObject roomLight;
	
	[Header("Set the Furs for the Room")]
	public GameObject[] furnList;
	
	[Header("Set the stuff for the Wall")]
    public GameObject[] wallList;
	
	[Header("Set the Props for the Room")]
	public GameObject[] propList;
	
	[Header("Set chance of a choosed prop's drop")]
	[Range(0.0f,1.0f)]
	[Header("High = 1 / Low = 0")]
	public float[] chanceList;
	
	[Header("Set the chance o a Furn have a item")]
	[Header("High = 1 / Low = 0")]
	[Range(0.0f,1.0f)]
	public float chanceToItemSpawn;
	
	int tempFurnInt1;
	int tempFurnInt2;
	GameObject roomControl;
	
	private bool isSpawned;

	// Use this for initialization
	void Start () 
	{
        roomControl = GameObject.Find("RoomControl");

		// Keeping main-room scenes out of allScenes means RoomControl never places exits, monsters
		// or story objects there.
		if(!GetComponentInParent<RandomRoom>().mainRoom){
			roomControl.GetComponent<RoomControl>().allScenes.Add(gameObject);
		}
		// Two entries are the minimum because RandomNumber keeps redrawing until its second pick
		// differs from the first.
		if(furnList.Length > 1){
			tempFurnInt1 = Random.Range(0, furnList.Length);
			RandomNumber(tempFurnInt1);
		}
        WallStuff();
		GenerateLight();
	}

    void WallStuff(){
        if(wallList.Length > 0){			
            Vector2 pos = new Vector2(transform.position.x + 1.75f, transform.position.y + 0.3f);
			// Each side draws from wallList on its own, so both sides can get the same prefab,
			// 1.75 either side of centre and 0.3 up.
			GameObject wallToInstatiate = (GameObject)Instantiate(wallList[Random.Range(0,wallList.Length)], pos, Quaternion.identity);
			wallToInstatiate.transform.parent = gameObject.transform;
			
			Vector2 pos2 = new Vector2(transform.position.x - 1.75f, transform.position.y + 0.3f);
			GameObject wallToInstatiate2 = (GameObject)Instantiate(wallList[Random.Range(0,wallList.Length)], pos2, Quaternion.identity);
			wallToInstatiate2.transform.parent = gameObject.transform;
        }
    }
	
	void GenerateLight(){
		if(roomLight){
		Vector2 rigthLight = new Vector2(transform.position.x + 1.5f, transform.position.y);
		Vector2 leftLight = new Vector2(transform.position.x - 1.5f, transform.position.y);
		
		// Integer Random.Range excludes the maximum, so each side draws 0, 1 or 2, one chance in
		// three each: 0 places no light, 1 a light whose Animator is switched on after a delay, 2
		// a light left as instantiated.
		int tempLight1 = Random.Range(0,3);
		int tempLight2 = Random.Range(0,3);
		
		if(tempLight1 == 1){	
			GameObject lightTemp = (GameObject)Instantiate(roomLight, rigthLight, Quaternion.identity);
			lightTemp.transform.parent = gameObject.transform;
			StartCoroutine(RoutineActiveLight(lightTemp));
		}if(tempLight1 == 2){	
			GameObject lightTemp2 = (GameObject)Instantiate(roomLight, rigthLight, Quaternion.identity);
			lightTemp2.transform.parent = gameObject.transform;
		}
		if(tempLight2 == 1){
			GameObject lightTemp2 = (GameObject)Instantiate(roomLight, leftLight, Quaternion.identity);
			lightTemp2.transform.parent = gameObject.transform;
			StartCoroutine(RoutineActiveLight(lightTemp2));
		}if(tempLight2 == 2){	
			GameObject lightTemp = (GameObject)Instantiate(roomLight, leftLight, Quaternion.identity);
			lightTemp.transform.parent = gameObject.transform;
		}
		}
	}
	
	/// <summary>
	/// Redraws until the index differs from firstFurnIndex, then puts firstFurnIndex on the right and
	/// the new pick on the left, 1.5 units from the centre.
	/// </summary>
	void RandomNumber(int firstFurnIndex){
		tempFurnInt2 = Random.Range(0, furnList.Length);
		if(tempFurnInt2 == firstFurnIndex){
			RandomNumber(firstFurnIndex);
		}else{
											
		Vector2 rigthFurn = new Vector2(transform.position.x + 1.5f, transform.position.y+0.3f);
		Vector2 leftFurn = new Vector2(transform.position.x - 1.5f, transform.position.y+0.3f);		
		
		GameObject furnTemp1 = (GameObject)Instantiate(furnList[firstFurnIndex], rigthFurn, Quaternion.identity);
		GameObject furnTemp2 = (GameObject)Instantiate(furnList[tempFurnInt2], leftFurn, Quaternion.identity);	
		
		furnTemp1.transform.parent = gameObject.transform;
		
		if(furnTemp1.GetComponentInChildren<ItemCollide>() != null){
			if(furnTemp1.GetComponentInChildren<ItemCollide>().canKeepItem){
				PropGenerate(furnTemp1);
			}
		}
		
		furnTemp2.transform.parent = gameObject.transform;
		
		if(furnTemp2.GetComponentInChildren<ItemCollide>() != null){
			if(furnTemp2.GetComponentInChildren<ItemCollide>().canKeepItem){
				PropGenerate(furnTemp2);
			}
		}
		}
	}	
	
	void PropGenerate(GameObject furn){
		// The float roll lies between 0 and 0.99 inclusive, so a chanceToItemSpawn of 1 always
		// passes and 0 never does.
		float spawnRoll = Random.Range(0.0f,0.99f);
		
		if(spawnRoll < chanceToItemSpawn){
			int propIndex = Random.Range(0, propList.Length);
			float dropRoll = Random.Range(0.0f,0.99f);
			
			// If the chosen prop fails its own drop roll, the whole draw starts over with a new
			// spawn roll, so the furniture can still end up empty.
			if(dropRoll < chanceList[propIndex]){
				furn.GetComponentInChildren<ItemCollide>().itemInside = propList[propIndex];
			}else{
				PropGenerate(furn);
			}
		}
	}

    void GenerateOneSpawnItem(){

    }

	IEnumerator RoutineActiveLight(GameObject choosedlight){
		// Float Random.Range includes both ends, so each delay falls from 0.5 to 2 seconds,
		// staggering lights in the same room.
		yield return new WaitForSeconds(Random.Range(0.5f,2.0f));
		choosedlight.GetComponent<Animator>().enabled = true;
	}
}
