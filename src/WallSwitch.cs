/*
 * At start, reads the room scenario index from the linked entrance and, for scenario 6, swaps its
 * child sprite for wall2.
 */
using UnityEngine;

public class WallSwitch : MonoBehaviour
{

    public GameObject roomEntrance;

    public Sprite wall2;

    int currentScenario;

    // Use this for initialization
    void Start()
    {

        currentScenario = roomEntrance.GetComponent<Entrances>().currentRoomScenario;

        if (currentScenario == 6)
        {
            GetComponentInChildren<SpriteRenderer>().sprite = wall2;
        }



    }
}
