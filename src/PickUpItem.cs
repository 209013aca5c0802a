/*
 * A collectible that picks a random sprite at start and, once the game has started, faces the
 * camera or bobs and spins. When a Player-tagged collider enters it, it adds fuel or counts an
 * item depending on the game mode. It then plays a sound, starts its spawner's respawn timer and
 * deactivates itself.
 */
using UnityEngine;

public class PickUpItem : MonoBehaviour
{
    private TrainGame trainGame;
    public PickUpItemsSpawn ItemSpawn;
    public SpriteRenderer itemSprite;
    public Sprite[] pickUpItemViews;

    [Header ("Settings for item")]
    public bool isBillBoard;
    public bool isRotate;
    public bool isMoved;
    public float speed;
    private Vector3 direction = Vector3.up;

    // Use this for initialization
    void Start ()
    {
        trainGame = TrainGame.Instance;
        RandomPickUpItem();
	}

    void Update ()
    {
        if (trainGame.isStart)
        {
            AnimationSprite2d();
        }     
	}

    private void RandomPickUpItem()
    {
        // Integer Random.Range excludes the upper bound, so every view can be picked; the array
        // needs at least one entry.
        itemSprite.sprite = pickUpItemViews[Random.Range(0, pickUpItemViews.Length)];
    }

    private void AnimationSprite2d()
    {
        // Billboard items only turn toward the camera; moving and rotating apply only when
        // billboarding is off.
        if (isBillBoard)
        {
            transform.LookAt(Camera.main.transform);
        }
        else
        {
            if (isMoved)
            {
                // Bobs between world heights 1.3 and 1.8, reversing at each bound. Inside the band
                // the last direction is kept, up at first.
                if (transform.position.y <= 1.3)
                {
                    direction = Vector3.up;
                }
                else
                    if (transform.position.y >= 1.8)
                    {
                        direction = Vector3.down;
                    }
                transform.Translate(direction * Time.deltaTime * speed);
            }   
            if (isRotate)
            {
                // Turns 100 degrees per second per unit of speed about the up axis.
                transform.Rotate(Vector3.up, 100 * Time.deltaTime * speed);
            }  
        }
    }

    void OnTriggerEnter (Collider col)
    {
        if (col.CompareTag("Player"))
        {
            if (trainGame.gameType != GameType.CollectedItem)
            {
                trainGame.IncraseFuelValue();
            }
            else
            {
                trainGame.IncraseCountPickUpItems();
            }

            AudioPlayer.Instance.PlaySound(trainGame.pickUpItemSound);
            // The timer is set before the object goes inactive, because from then on the spawner's
            // own Update brings itemModel back.
            ItemSpawn.SetTimer();
            gameObject.SetActive(false);
        }
    }
}
