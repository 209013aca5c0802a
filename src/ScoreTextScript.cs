/*
 * A floating label that moves by a fixed random offset each frame and fades out over fadeTime,
 * then destroys itself.
 */
using UnityEngine;

public class ScoreTextScript : MonoBehaviour
{
    private Vector3 moveDirection;
    private UILabel label;
    private float startTime;
    public float fadeTime = 1;

    // Use this for initialization
    void Start ()
    {
        label = GetComponent<UILabel>();
        startTime = Time.time;

        moveDirection = new Vector3(Random.Range(-0.5f, 0.5f) * Time.deltaTime, Random.Range(0.1f, 0.4f) * Time.deltaTime, 0); 
    }

    void Update()
    {
        transform.Translate(moveDirection);  

        // With fadeTime 2, alpha is 0.75 after 0.5 s, and the object is destroyed once 2 s have
        // passed.
        float timer = 1 - (Time.time - startTime) / fadeTime;
        label.alpha = timer;    

        if (timer <= 0)
        {
            Destroy(gameObject);
        }
    }
}
