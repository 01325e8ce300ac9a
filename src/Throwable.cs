/*
 * Moves a thrown item along a DOTween flight and hands it to whatever IThrower it touches. Throw
 * records the thrower, tweens toward a point scaled by ThrowStrength and throwStrengthModifier,
 * and calls Stop on completion. OnTriggerEnter2D cancels the flight, parents the item to the
 * catcher and calls its OnPickup. A thrower can catch its own throw only after its collider has
 * left the trigger once.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent (typeof(Collider2D))]
public class Throwable : MonoBehaviour
{
	public delegate void StateChangeEvenetHandler(IThrower thrower);
	public event StateChangeEvenetHandler ThrowEvent;
	public event StateChangeEvenetHandler CatchEvent;
	public event StateChangeEvenetHandler DropEvent;

	[SerializeField] private float drag;

	[SerializeField] private AudioSource throwAudioSource;
	[SerializeField] private AudioSource fallAudioSource;
    public bool equipped;
    public bool onGround;
    public string currentTeam;
    public float throwStrengthModifier;

    private bool throwerCanPickUp;
    private Collider2D collider;
    private Growth growth;

    private Tween throwTween;
    private Tween pickupTween;

    public float Drag => drag;
    public IThrower thrownBy { get; private set; }

    void Start ()
    {
        collider = GetComponent<Collider2D>();
        growth = GetComponent<Growth>();
	}
	
	void Update ()
    {
        if(GetComponentInParent<Team>() != null)
        {
			if (GetComponentInParent<Team>().teamBlue)
               currentTeam = "blue";
            else if (GetComponentInParent<Team>().teamRed)
               currentTeam = "red";
        }
    }

	public void Stop()
	{
		throwAudioSource.Stop();
		fallAudioSource.Play();

		if (!equipped)
		{
			if (growth != null)
				growth.StopGrow();

			onGround = true;

			if(DropEvent != null)
				DropEvent(null);
		}
	}

	public void Throw(IThrower thrower, Vector2 direction)
	{
		// Completes any pickup slide still running, so the flight starts from the item's held
		// spot.
		if (pickupTween != null) pickupTween.Kill(true);

		thrownBy = thrower;
       
        // Direction is not normalized; from (0,0) toward (3,4) with strength 1 and modifier 1 the
        // end is (3,4), and with drag 0.2 the flight lasts 1 second.
        Vector2 endPos = (Vector2)transform.position + direction * thrower.ThrowStrength * throwStrengthModifier;
        float distance = Vector2.Distance(transform.position, endPos);
        throwTween = transform.DOMove(endPos, distance * drag).OnComplete(delegate { Stop(); });

		throwAudioSource.Play();

        if (growth != null)
            growth.StartGrow();

        throwerCanPickUp = false;
		transform.parent = null;
		equipped = false;
        

        if(ThrowEvent != null)
            ThrowEvent(thrower);
	}

	private void OnTriggerEnter2D(Collider2D other)
    {
        if (equipped) return;

        IThrower thrower = other.GetComponent<IThrower>();

        if (thrower == thrownBy && !throwerCanPickUp)
            return;

        // A holder already carrying something is skipped, and the item stays in flight.
        if (thrower == null || thrower.HasThrowableEquipped) return;

        // Killing without completing keeps OnComplete from running, and with it Stop and
        // DropEvent.
        if (throwTween != null)
            throwTween.Kill(false);

        thrower.OnPickup(this);
        thrownBy = null;
        onGround = false;
        equipped = true;

        PizzaSpinning pizzaSpin = GetComponent<PizzaSpinning>();

        if (pizzaSpin != null)
        {
            pizzaSpin.pizzaInHand = true;
        }

        if (growth != null)
            growth.StopGrow();

        // Clears every remaining tween on the transform before the slide toward the catcher's
        // origin.
        transform.DOKill(false);
        transform.SetParent(other.transform);
        pickupTween = transform.DOLocalMove(new Vector3(0, 0, -1f), .45f);

		throwAudioSource.Stop();

		if(CatchEvent != null)
			CatchEvent(thrower);
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        IThrower thrower = other.GetComponent<IThrower>();
        // Once the thrower leaves the trigger, it may catch this item again.
        if (thrower == thrownBy)
        {
            throwerCanPickUp = true;
        }
    }
}
