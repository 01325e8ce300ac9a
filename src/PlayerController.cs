/*
 * Moves the player each frame from the left stick and drives its sprite: running clips play faster
 * with more stick tilt, and the sprite flips to face left. At start it tells animationScript which
 * player and team it belongs to.
 */
using UnityEngine;


public class PlayerController : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer playerSprite;

    private ControllerInput input;
    public float moveSpeed;
    public float normalSpeed = 0.065f;
    [HideInInspector]
    public bool playerOne = true;
    // Use this for initialization
    void Start()
    {
        checkVariables();
        input = GetComponent<ControllerInput>();
        moveSpeed = normalSpeed;
        // Relies on animationScript on the sprite object and a Team component on this object.
        playerSprite.GetComponent<animationScript>().isThisPlayerOne(playerOne);
        playerSprite.GetComponent<animationScript>().isThisBlue(GetComponent<Team>().teamBlue);
       

    }


    // Update is called once per frame
    void Update()
    {

        move();
    }

    private void move()
    {
        // The step is the stick value times moveSpeed for each frame; a full right tilt at 0.065
        // moves 0.065 units per frame.
        transform.Translate(new Vector3(input.HorizontalLeftInput, input.VerticalLeftInput, 0) * moveSpeed);
        // A 0.05 deadzone on each axis applies; inside it, animator speed and facing keep their
        // last values.
        if (input.HorizontalLeftInput > 0.05 || input.HorizontalLeftInput < -0.05 || input.VerticalLeftInput > 0.05 || input.VerticalLeftInput < -0.05)
        {
             if (playerSprite.sprite.name.StartsWith("Player_Run") || playerSprite.sprite.name.StartsWith("player2_Run") || playerSprite.sprite.name.StartsWith("redPlayer_Run") || playerSprite.sprite.name.StartsWith("redplayer2_Run"))
             {
                 // Summed axis magnitudes are clamped to 1, so speed ranges from 1 to 2; x 0.3 and
                 // y 0.4 give 1.7.
                 playerSprite.GetComponent<Animator>().speed = 1 + Mathf.Clamp(Mathf.Abs(input.HorizontalLeftInput) + Mathf.Abs(input.VerticalLeftInput), 0, 1);
             }
             else
             {
                 playerSprite.GetComponent<Animator>().speed = 1;
             }

            // Only negative horizontal input faces left, so mostly vertical motion with a slight
            // rightward tilt faces right.
            if(input.HorizontalLeftInput < 0)
            {
                playerSprite.flipX = true;
            }
            else
            {
                playerSprite.flipX = false;
            }
        }

    }
    private void checkVariables()
    {
        if (moveSpeed == 0f)
        {
            moveSpeed = 1f;
        }
      
    }

 
}
