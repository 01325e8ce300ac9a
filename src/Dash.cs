/*
 * Moves the object each frame by the left stick, scaled by speed and frame time. On the right
 * trigger, once the cooldown has run out, it plays an up, down or right dash animation, tweens a
 * dash along the stick, restarts the cooldown and plays the dash sound.
 */
using DG.Tweening;
using UnityEngine;
using static SoundManager;

[RequireComponent(typeof(ControllerInput))]
public class Dash : MonoBehaviour
{
    public float defaultDashCooldown;
    private float dashCooldown;

    private ControllerInput input;

    public float speed = 1f;
    public float dashSpeed = 3f;
    public float dashTime = 0.5f;
    public AudioClip dashAudioClip;


    void Start()
    {
        input = GetComponent<ControllerInput>();
    }

    void Update()
    {
        Vector3 translate = new Vector3(input.HorizontalLeftInput, input.VerticalLeftInput, 0);

        transform.position += translate * speed * Time.deltaTime;

        if (dashCooldown > 0)
        {
            dashCooldown -= Time.deltaTime;
        }

        if (input.TriggerRight == true && dashCooldown <= 0)
        {

            // A stick tilted past 0.5 up or down picks that animation; anything else, including no
            // tilt, plays the right dash.
            if (input.VerticalLeftInput > 0.5)
            {
                GetComponentInChildren<animationScript>().PlayAnimation("DashUp");
            }
            else if (input.VerticalLeftInput < -0.5)
            {
                GetComponentInChildren<animationScript>().PlayAnimation("DashDown");
            }
            else
            {
                GetComponentInChildren<animationScript>().PlayAnimation("DashRight");
            }
            GetComponentInChildren<Animator>().speed = 1;
            // Stick (1, 0) with dashSpeed 3 moves 3 units right over dashTime.
            transform.DOMove(transform.position + translate * dashSpeed, dashTime);

            dashCooldown = defaultDashCooldown;
            SoundManager.Instance.PlayClip(dashAudioClip);
        }
    }


}
