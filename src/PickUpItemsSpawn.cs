/*
 * Brings a picked-up item back after a delay. SetTimer starts the countdown and clears isSpawn,
 * then Update counts down in scaled time and reactivates itemModel. With timeToRespawn 5, the item
 * returns about five game seconds after pickup.
 */
using UnityEngine;

public class PickUpItemsSpawn : MonoBehaviour
{
    public GameObject itemModel;
    public float timeToRespawn;
    public float respawnTimer;
    public bool isSpawn;

	// Use this for initialization
	void Start () 
    {
        isSpawn = true;
	}
	
	// Update is called once per frame
	void Update ()
    {

        if (!isSpawn)
        {
            UpdateTimer();
        }
	}

    private void UpdateTimer()
    {
        if (respawnTimer > 0)
        {
            respawnTimer -= Time.deltaTime;
        }
        else
        {
            isSpawn = true;
            itemModel.SetActive(true);
        }
    }

    public void SetTimer()
    {
        respawnTimer = timeToRespawn;
        isSpawn = false;
    }
}
