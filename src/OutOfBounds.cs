/*
 * Destroys this object once its renderer's bounds lie wholly outside the main camera's view on any
 * side, except while it is an equipped Throwable.
 */
using DG.Tweening;
using UnityEngine;

public class OutOfBounds : MonoBehaviour
{
    private Throwable throwable;

    private void Start()
    {
        throwable = GetComponent<Throwable>();
    }

    private void Update()
    {
        // Each test puts the far edge of the bounds past a screen edge, so an object that is still
        // partly visible is kept.
        if (transform.position.x - GetComponent<Renderer>().bounds.size.x / 2 >= Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)).x ||
          transform.position.x + GetComponent<Renderer>().bounds.size.x / 2 <= Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).x ||
          transform.position.y - GetComponent<Renderer>().bounds.size.y / 2 >= Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)).y ||
          transform.position.y + GetComponent<Renderer>().bounds.size.y / 2 <= Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).y)

        {
            // Objects without a Throwable are destroyed as soon as they are off screen.
            if(throwable != null)
            {
                if(throwable.equipped)
                {
                    return;
                }
            }
            Destroy(gameObject);
        }
    }
}
