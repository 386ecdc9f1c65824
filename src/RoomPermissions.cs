using UnityEngine;

/// <summary>
/// Indices into RandomRoom.roomPermissions that may follow this scenario.
/// </summary>
public class RoomPermissions : MonoBehaviour
{
	[Header("that are able to be next")]
	[Header("Set the number of the room")]
	public int[] permissions;
	
	// Use this for initialization
	void Start ()
	{				
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
