/*
 * Builds one room node of the procedural map. Start first picks a scenario prefab that the
 * previous room's scenario allows and instantiates it as a child. Generate then opens doors and
 * asks their Entrances to create neighbouring rooms. The room count lives on the shared
 * RoomControl object, and new doors open only while it stays below maxRooms. Generate reads
 * tempNumberNewRoom, so RandomRoomNumber has to run first.
 */
using UnityEngine;

public class RandomRoom : MonoBehaviour
{
	[Header("Set True if is the Main Room(First Room)")]
	public bool mainRoom;
	public bool fixedRoom;
	
	[Space(5)]
	[Header("Set the respective entrance")]
	public GameObject doorLeft;
	public GameObject doorRight;
	public GameObject doorUp;
	
	[Space(5)]
	[Header("Set the rooms")]
	public GameObject[] roomPermissions;
			
	[HideInInspector]
	public entraceType previousRoom;
	[HideInInspector]
	public int previousScenario;
	[HideInInspector]
	public int tempNumberNewRoom;
	
	GameObject roomControl;
	
	float tempRandom1;
	float tempRandom2;
	float tempRandom3;
	
	// Use this for initialization
	void Start ()
	{
		roomControl = GameObject.Find("RoomControl");
		RandomRoomNumber();
        Generate();
	}	
	
	public void RandomRoomNumber(){
		if(mainRoom && !fixedRoom){
			//Scenario First
			GameObject scenarioGenerated = (GameObject)Instantiate(roomPermissions[0], transform.position, Quaternion.identity);
			scenarioGenerated.transform.parent = gameObject.transform;
		}
		if(!mainRoom && !fixedRoom){
			bool chooseOk = false;
			// Permissions come from the previous scenario's prefab, while the draw covers every
			// index of roomPermissions and is retried until it hits a listed one. Example:
			// permissions {1, 3}, a draw of 2 matches nothing and the last loop step recurses; a
			// later draw of 3 matches and Scenario runs.
			int[] canBe = roomPermissions[previousScenario].GetComponent<RoomPermissions>().permissions;
			tempNumberNewRoom = Random.Range(0,roomPermissions.Length);
			
			for(int i = 0; i < canBe.Length; i ++){
				int currentPermission = canBe[i];
				if(tempNumberNewRoom == currentPermission){
					Scenario();
					chooseOk = true;
					break;
				}
				if(i == canBe.Length-1 && !chooseOk){
					RandomRoomNumber();
				}
			}
		}
	}
	
	void Scenario(){
		GameObject scenarioGenerated = (GameObject)Instantiate(roomPermissions[tempNumberNewRoom], transform.position, Quaternion.identity);
		scenarioGenerated.transform.parent = gameObject.transform;

        doorLeft.GetComponent<Entrances>().currentRoomScenario = tempNumberNewRoom;
        doorRight.GetComponent<Entrances>().currentRoomScenario = tempNumberNewRoom;
        doorUp.GetComponent<Entrances>().currentRoomScenario = tempNumberNewRoom;
	}
	
    public void Generate()
    {				
		if(mainRoom){			
			doorLeft.GetComponent<Entrances>().CreateRoom();		
			doorRight.GetComponent<Entrances>().CreateRoom();		
			doorUp.GetComponent<Entrances>().CreateRoom();
			
			roomControl.GetComponent<RoomControl>().currentRooms ++;
			roomControl.GetComponent<RoomControl>().currentRooms ++;
			roomControl.GetComponent<RoomControl>().currentRooms ++;
		}
		if(!mainRoom){			
			// The door facing back toward the previous room opens: arriving through a right
			// entrance opens the left door, and an up entrance opens the up door, marked as a down
			// entrance.
			if(previousRoom == entraceType.right){
				doorLeft.gameObject.SetActive(true);
			}
			if(previousRoom == entraceType.left){
				doorRight.gameObject.SetActive(true);
			}
			if(previousRoom == entraceType.up){
				doorUp.gameObject.SetActive(true);
				doorUp.GetComponent<Entrances>().currentEntrance = entraceType.down;
			}
			
			if(roomControl.GetComponent<RoomControl>().currentRooms < roomControl.GetComponent<RoomControl>().maxRooms && roomPermissions[tempNumberNewRoom].name != "Bathroom")
			{
				// Integer draws give 0 to 9, and a door opens on values above 1, an eight-in-ten
				// chance per door.
				tempRandom1 = Random.Range(0, 10);
				tempRandom2 = Random.Range(0, 10);
				
				// For Outside and Forest scenarios tempRandom3 is not redrawn and keeps its
				// earlier value, 0 on a fresh component, so no up door opens.
				if(roomPermissions[tempNumberNewRoom].name != "Outside" && roomPermissions[tempNumberNewRoom].name != "Forest"){
					tempRandom3 = Random.Range(0, 10);
				}
				
				if(tempRandom1 > 1 && !doorLeft.activeSelf){
					doorLeft.gameObject.SetActive(true);
					doorLeft.GetComponent<Entrances>().CreateRoom();
					roomControl.GetComponent<RoomControl>().currentRooms ++;
				}
				if(tempRandom2 > 1 && !doorRight.activeSelf){
					doorRight.gameObject.SetActive(true);
					doorRight.GetComponent<Entrances>().CreateRoom();
					roomControl.GetComponent<RoomControl>().currentRooms ++;
				}
				if(tempRandom3 > 1 && !doorUp.activeSelf){
					doorUp.gameObject.SetActive(true);
					doorUp.GetComponent<Entrances>().CreateRoom();
					roomControl.GetComponent<RoomControl>().currentRooms ++;
				}
			}
		}
    }	
}
