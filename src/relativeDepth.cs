/*
 * Sets z equal to y every frame, so depth follows vertical position.
 */
using UnityEngine;

public class relativeDepth : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y , transform.position.y);
    }
}
