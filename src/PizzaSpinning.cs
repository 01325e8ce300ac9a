/*
 * Drives a pizza's spin and drift from its state flags. On the ground it clears the other flags
 * and slides left 0.02 units per frame. While the air or hand flag is set, it keeps spinning by
 * chaining one-second rotation tweens.
 */
using DG.Tweening;
using UnityEngine;

public class PizzaSpinning : MonoBehaviour
{
    public bool pizzaInAir = false;
    public bool pizzaInHand = false;
    public bool pizzaOnGround = false;
    public float airSpinSpeed = 95f;
    public float handSpinSpeed = 50f;
    public float topDown = 44.51f;
    Tween airSpin;
    Tween handSpin;

    // Update is called once per frame
    void Update()
    {
        if (GetComponent<Throwable>().onGround == true)
        {
            pizzaInAir = false;
            pizzaInHand = false;
            pizzaOnGround = true;
        }
        else
        {
            pizzaOnGround = false;
        }

        if (pizzaOnGround == true)
        {
            transform.position += new Vector3(-0.02f, 0, 0);
        }
        if (pizzaInAir == true && !airSpin.IsActive()) //Spinner i Air
        {
            // A new tween starts only once the last one stops, so an airSpinSpeed of 95 turns
            // about 95 degrees per second.
            airSpin = transform.DORotate(new Vector3(0, 0, airSpinSpeed), 1, RotateMode.WorldAxisAdd);
        }
        if (pizzaInHand == true && !handSpin.IsActive()) //Spinner i hånd
        {
            handSpin = transform.DORotate(new Vector3(0, 0, handSpinSpeed), 1, RotateMode.WorldAxisAdd);

        }
    }
}
