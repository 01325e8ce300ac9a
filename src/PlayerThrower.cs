/*
 * Lets a player aim the held Throwable with the right stick and throw it slingshot style.
 * Throwable.OnTriggerEnter2D calls OnPickup, which equips the item and raises PizzaStealEvent when
 * another team's player threw it. Update then moves the held item with the stick and primes a
 * throw opposite a strong push. It shows and turns the aim arrow and throws once the stick has
 * rested at zero for deadTimeRequiredForThrow seconds. Movement slows while holding and returns to
 * normalSpeed when empty-handed.
 */
using UnityEngine;

[RequireComponent (typeof(Team))]
[RequireComponent (typeof(ControllerInput))]
public class PlayerThrower : MonoBehaviour, IThrower
{
    public delegate void PizzaStealEventHandler(IThrower thrower, PlayerThrower catcher);
    public PizzaStealEventHandler PizzaStealEvent;

	public delegate void PizzaThrowEventHandler(IThrower thrower, Throwable throwable);
	public PizzaThrowEventHandler PizzaThrowEvent;

	[SerializeField] private float throwStrength;
	[SerializeField] private float deadTimeRequiredForThrow;
	[SerializeField] private float joyStickDistanceRequiredForThrow;
	[SerializeField] private AudioClip catchAudioClip;
	[SerializeField] private float inputScalar;

    [SerializeField]
    private float arrowDistance;

    private Team team;
    private ControllerInput input;

    private Vector2 aimDirection;
    private Vector2 primeDirection;

    private Throwable equippedThrowable;

    private float deadZoneEnterTimeStamp;
    private bool throwPrimed;

    public string Team
    {
        get
        {
            return team.GetTeam();
        }
    }

    public float ThrowStrength
    {
        get
        {
            return throwStrength;
        }
    }

    public bool HasThrowableEquipped
    {
        get
        {
            return equippedThrowable != null;
        }
    }

    public GameObject GameObject
    {
        get
        {
            return gameObject;
        }
    }

    void Start ()
    {
        team = GetComponent<Team>();
        input = GetComponent<ControllerInput>();

        deadZoneEnterTimeStamp = -1;

        // Overwritten by normalSpeed on the first Update with nothing equipped.
        GetComponent<PlayerController>().moveSpeed = 0.045f;
    }

    void Update ()
    {
        if (equippedThrowable == null)
        {
            GetComponent<PlayerController>().moveSpeed = GetComponent<PlayerController>().normalSpeed;
            GetComponentInChildren<ThrowingArrow>().SetAlpha(0);
            return;
        }

        aimDirection.x = input.HorizontalRightInput;
        aimDirection.y = input.VerticalRightInput;

        // Small stick offsets leave the held item where it is.
        if (aimDirection.magnitude >= .5f)
            equippedThrowable.transform.localPosition = new Vector2(aimDirection.x * inputScalar, aimDirection.y * inputScalar);

        // Compared against the squared length, so a threshold of 0.64 needs a push of 0.8.
        if(aimDirection.sqrMagnitude >= joyStickDistanceRequiredForThrow)
        {
            throwPrimed = true;
            // Throws go opposite the stick, and the latest strong push wins.
            primeDirection = aimDirection * -1; // flip flip
        }

        if (throwPrimed)
        {
            GetComponent<PlayerController>().moveSpeed = 0.005f;
            GetComponentInChildren<ThrowingArrow>().SetAlpha(1);

            // A unit vector from the held item to the player; the arrow sits arrowDistance along
            // it, turned 180 degrees from its angle.
            Vector3 arrowDirection = transform.position - equippedThrowable.transform.position;
            arrowDirection.Normalize();

            float rot_z = Mathf.Atan2(arrowDirection.y, arrowDirection.x) * Mathf.Rad2Deg;
            GetComponentInChildren<ThrowingArrow>().transform.localRotation = Quaternion.Euler(0f, 0f, rot_z + 180);
            GetComponentInChildren<ThrowingArrow>().transform.localPosition = arrowDirection * arrowDistance;

            // Any non-zero stick value restarts the wait; with a 0.1 requirement, a release at
            // 10.0 s throws on the first frame at or after 10.1 s of real time.
            if (aimDirection == Vector2.zero)
            {
                if (deadZoneEnterTimeStamp < 0)
                    deadZoneEnterTimeStamp = Time.realtimeSinceStartup;
            }
            else
                deadZoneEnterTimeStamp = -1;

            if (deadZoneEnterTimeStamp >= 0 && Time.realtimeSinceStartup >= deadZoneEnterTimeStamp + deadTimeRequiredForThrow)
            {
                equippedThrowable.Throw(this, primeDirection);
                // Raised after Throw but before the reference is cleared, so listeners get the
                // thrown item.
                if(PizzaThrowEvent != null)
                    PizzaThrowEvent.Invoke(this, equippedThrowable);
                throwPrimed = false;
                deadZoneEnterTimeStamp = -1;
                equippedThrowable = null;
                return;
            }
        }
    }

    public void OnPickup(Throwable throwable)
    {
        equippedThrowable = throwable;
        equippedThrowable.onGround = false;

        SoundManager.Instance.PlayClip(catchAudioClip);

        // Items thrown by a Chef, by a teammate, or with no recorded thrower never count as
        // steals.
        if (throwable.thrownBy != null && throwable.thrownBy.Team != "Chef" && throwable.thrownBy.Team != team.GetTeam())
        {
            if (PizzaStealEvent != null)
                PizzaStealEvent.Invoke(throwable.thrownBy, this);
        }
    }
}
