/*
 * Fills a grid with pickups at start. It casts a ray straight down from each inner grid point at
 * height positionY and places an instance two units above the hit point, parented under parent.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public int sizeX;
    public int sizeZ;
    public int step;
    public int positionY;

    public GameObject parent;

    public GameObject prefabPickUpItem;

    private int countStepsX;
    private int countStepsZ;

	// Use this for initialization
	void Start () 
    {
        // Integer division, so sizes round down to whole steps, and step must not be 0.
        countStepsX = sizeX / step;
        countStepsZ = sizeZ / step;

        for (int i = countStepsX; i > 0; i--)
        {
            for (int j = countStepsZ; j > 0; j--)
            {
                // Keeps only i from 2 to countStepsX-2. With sizeX 100 and step 10, i runs from 2
                // to 8 and x from 20 to 80.
                if (i > 1 && i < countStepsX - 1 && j > 1 && j < countStepsZ - 1)
                {
                    int x = step * i;
                    int z = step * j;

                    Vector3 pos = new Vector3(x, positionY, z);

                    RaycastHit hit;
                    // Grid points with no collider within 100 units below get no item.
                    if (Physics.Raycast(pos, Vector3.down, out hit, 100f))
                    {
                        GameObject pickUpItem = Instantiate(prefabPickUpItem, hit.point + Vector3.up * 2, Quaternion.identity) as GameObject;
                        pickUpItem.transform.parent = parent.transform;
                    }
                }
            }
        }
	}
}
