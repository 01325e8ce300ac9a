/*
 * Stops any Throwable entering this trigger, then kills its flight tween without completing it, so
 * Stop runs only once.
 */
using UnityEngine;
using DG.Tweening;

public class ThrowableStopper : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<Throwable>() != null)
        {
            collision.GetComponent<Throwable>().Stop();
            collision.transform.DOKill();
        }
    }
}
