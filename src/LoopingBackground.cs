using UnityEngine;

public class LoopingBackground : MonoBehaviour
{
    //Hvor hurtigt vi bevæger os
    public float speed;


    //Startpositionen som vi skal loope tilbage til.
    private Vector3 startPosition;

    private void Start()
    {
        startPosition = new Vector3(GetComponent<Renderer>().bounds.size.x, transform.position.y, transform.position.z);
    }
    private void Update()
    {
        //Flytter vor position afhængigt af vores speed.
        transform.position += new Vector3(speed, 0, 0);
        //Hvis vi holder med at ses skal vores position være den som vi spawnede fra.
        if (transform.position.x + GetComponent<Renderer>().bounds.size.x / 2 <= Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).x)
        {
            transform.position = startPosition;
        }
    }
}
