/*
 * Colours a pizza's outline and trail by team in response to its Throwable's events. A throw
 * recolours and starts the trail, a catch recolours and stops it, and a drop only stops it.
 * Handlers are added in Start and removed on destroy.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PizzaTeamFX : MonoBehaviour
{
    [SerializeField] private Color redColor;
    [SerializeField] private Color blueColor;
    [SerializeField] private ParticleSystem trail;
    [SerializeField] private Outline outline;

    private Throwable throwable;
    private Tween outlineTween;

    private void Start()
    {
        throwable = GetComponent<Throwable>();
        throwable.ThrowEvent += OnThrow;
        throwable.CatchEvent += OnCatch;
        throwable.DropEvent += OnDropped;
    }

    private void OnDestroy()
    {
        throwable.ThrowEvent -= OnThrow;
        throwable.CatchEvent -= OnCatch;
        throwable.DropEvent -= OnDropped;
    }

    private void OnCatch(IThrower thrower)
    {
        UpdateColors(thrower);

        ParticleSystem.EmissionModule emission = trail.emission;
        emission.enabled = false;
    }

    private void OnThrow(IThrower thrower)
    {
        UpdateColors(thrower);

        ParticleSystem.EmissionModule emission = trail.emission;
        emission.enabled = true;
    }

    private void OnDropped(IThrower thrower)
    {
        ParticleSystem.EmissionModule emission = trail.emission;
        emission.enabled = false;
    }

    private void UpdateColors(IThrower thrower)
    {
        // Only "blue" picks blueColor; any other team string gets red.
        Color color = thrower.Team == "blue" ? blueColor : redColor;

        if(outlineTween != null)
        {
            // Killing the running fade keeps two colour tweens from fighting over the outline.
            outlineTween.Kill();
        }

        outlineTween = outline.DOColor(color, 0.15f);

        ParticleSystem.MainModule main = trail.main;
        // The start colour applies to particles emitted from now on.
        main.startColor = color;
    }
}
