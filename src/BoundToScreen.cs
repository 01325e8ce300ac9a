/*
 * Each frame, this clamps the object so its sprite stays inside the main camera's view. On the
 * left, right and bottom edges, half the sprite's size keeps the whole sprite on screen, while the
 * top limit is shifted by yOffset. Any clamp also sets z to 0.
 */
using UnityEngine;

public class BoundToScreen : MonoBehaviour
{
    [SerializeField] private SpriteRenderer playerSprite;
    [SerializeField] private float yOffset;

    private void Update()
    {
        // Right edge example: with a sprite width of 2 and the view's right edge at x 8, any x of
        // 7 or more is reset to 7.
        if (transform.position.x + playerSprite.bounds.size.x / 2 >= Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)).x)
        {
            transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)).x - (playerSprite.bounds.size.x / 2), transform.position.y, 0);
        }

        if (transform.position.x - playerSprite.bounds.size.x / 2 <= Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).x)
        {
            transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).x + (playerSprite.bounds.size.x / 2), transform.position.y, 0);
        }

        if (transform.position.y + playerSprite.bounds.size.y / 2 >= Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)).y + yOffset)
        {
            transform.position = new Vector3(transform.position.x, Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)).y - (playerSprite.bounds.size.y / 2) + yOffset, 0);
        }

        if (transform.position.y - playerSprite.bounds.size.y / 2 <= Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).y)
        {
            transform.position = new Vector3(transform.position.x, Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).y + (playerSprite.bounds.size.y / 2), 0);
        }
    }
}
