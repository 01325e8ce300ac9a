/*
 * Runs one lobby slot's ready-up. Update polls the assigned ControllerInput: pressing A starts a
 * hold, releasing A early cancels it, and holding A for holdTime seconds marks the player ready.
 * Each step drives DOTween fill, fade and scale animations and raises PlayerReleasedEvent or
 * PlayerReadiedEvent. readyStartTimestamp is the hold state, where a positive value means a hold
 * is running and -1 means none. Nothing happens until SetInput supplies an input, and OnBPressed
 * is the only member that clears isReady.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerEntry : MonoBehaviour
{
    public delegate void ReadyStateChangedEventHandler(PlayerEntry player);

    [SerializeField] private Image pizzaSprite;
    [SerializeField] private Image playerSprite;
    [SerializeField] private Image aPromtSprite;
    [SerializeField] private Image aPromtSpriteFill;
    [SerializeField] private Image bPromtSprite;

    [Header("Config"), SerializeField] private float holdTime;
    [SerializeField] private float idleAlpha;

    public ReadyStateChangedEventHandler PlayerReadiedEvent;
    public ReadyStateChangedEventHandler PlayerReleasedEvent;

    private Color idleColor;

    private ControllerInput input;
    public ControllerInput Input => input;

    private float readyStartTimestamp;

    private bool isReady = false;
    public bool IsReady => isReady;

    private Vector2 aStartSize;
    private Vector2 playerStartSize;

    private Tween aFillTween, playerFillTween;

    private Sequence aPressedSequence;
    private Sequence playerBobSequence;

    public void SetInput(ControllerInput input)
    {
        this.input = input;
    }

    public void OnAPressed()
    {
        // Kill(true) completes the looping prompt pulse first, so the A prompt settles at its end
        // size while the fill runs.
        aPressedSequence.Kill(true);

        aFillTween = aPromtSpriteFill.DOFillAmount(1f, 1f).SetEase(Ease.Linear);
        playerFillTween = playerSprite.DOFillAmount(1f, 1f).SetEase(Ease.Linear);

        // Real time ignores Time.timeScale, and any positive value here tells Update that a hold
        // is running.
        readyStartTimestamp = Time.realtimeSinceStartup;
    }

    public void OnAReleased()
    {
        aFillTween.Kill(false);
        playerFillTween.Kill(false);
        
        aPromtSpriteFill.fillAmount = 0f;
        // The drain time scales with progress: a fill of 0.5 empties in 0.125 s, and a full one in
        // 0.25 s.
        playerSprite.DOFillAmount(0f, 0.25f * playerSprite.fillAmount);

        PlayerReleasedEvent?.Invoke(this);

        StartBobbingTweenSequence();
    }

    public void OnReadied()
    {
        aPromtSprite.transform.DOScale(1.35f, 0.4f);
        aPromtSprite.DOFade(0f, 0.4f);
        aPromtSpriteFill.DOFade(0f, 0.4f);
        // The B prompt starts at zero scale from Start and grows in, taking 0.25 s when the player
        // fill is full.
        bPromtSprite.transform.DOScale(1f, 0.25f * playerSprite.fillAmount);
        playerSprite.transform.DOPunchScale(new Vector3(0.15f, 0.15f), 0.35f, 10, 1f);

        isReady = true;
        // Clearing the marker means that after OnBPressed, Update waits for a fresh A press.
        readyStartTimestamp = -1;

        PlayerReadiedEvent?.Invoke(this);

        StartPlayerBobbingTweenSequence();
    }

    public void OnBPressed()
    {
        isReady = false;
        aPromtSpriteFill.fillAmount = 0f;
        playerSprite.DOFillAmount(0f, 0.25f);

        aPromtSprite.transform.DOScale(1f, 0.4f);
        aPromtSprite.DOFade(1f, 0.4f);
        aPromtSpriteFill.DOFade(1f, 0.4f);
        playerBobSequence.Kill(true);

        StartBobbingTweenSequence();
    }

    void Start()
    {
        // idleAlpha sets the grey level of all three channels at full opacity, so 0.5 tints the
        // prompts mid-grey rather than making them transparent.
        idleColor = new Color(idleAlpha, idleAlpha, idleAlpha, 1f);

        readyStartTimestamp = -1f;

        aPromtSprite.color = idleColor;
        bPromtSprite.color = idleColor;

        RectTransform aRect = aPromtSprite.GetComponent<RectTransform>();
        // Base sizes are read before any pulse starts, so both loops scale around the original
        // sizeDelta.
        aStartSize = aRect.sizeDelta;

        RectTransform playerRect = playerSprite.GetComponent<RectTransform>();
        playerStartSize = playerRect.sizeDelta;

        StartBobbingTweenSequence();
        bPromtSprite.transform.localScale = Vector2.zero;
    }

    void Update()
    {
        if ((input == null) || (isReady)) { return; }

        if (readyStartTimestamp > 0f)
        {
            if (!input.A)
            {
                OnAReleased();
                readyStartTimestamp = -1f;
                return;
            }

            if (Time.realtimeSinceStartup >= readyStartTimestamp + holdTime)
            {
                OnReadied();
                return;
            }
        }
        else if (input.A)
        {
            OnAPressed();
            return;
        }
    }

    private void StartBobbingTweenSequence()
    {
        RectTransform aRect = aPromtSprite.GetComponent<RectTransform>();

        if (aPressedSequence != null)
        {
            aPressedSequence.Kill(false);
        }

        aPressedSequence = DOTween.Sequence();

        // One cycle grows to 115% in 0.1 s and shrinks back in 0.25 s, and SetLoops(-1) repeats it
        // until the sequence is killed.
        aPressedSequence.Append(aRect.DOSizeDelta((aStartSize * 1.15f), 0.1f, false));
        aPressedSequence.Append(aRect.DOSizeDelta(aStartSize, 0.25f, false));

        aPressedSequence.SetLoops(-1);
        aPressedSequence.Play();
    }

    private void StartPlayerBobbingTweenSequence()
    {
        RectTransform aRect = playerSprite.GetComponent<RectTransform>();

        if (playerBobSequence != null)
        {
            playerBobSequence.Kill(false);
        }

        playerBobSequence = DOTween.Sequence();

        playerBobSequence.Append(aRect.DOSizeDelta((playerStartSize * 1.15f), 0.5f, false));
        playerBobSequence.Append(aRect.DOSizeDelta(playerStartSize, 0.75f, false));

        playerBobSequence.SetLoops(-1);
        playerBobSequence.Play();
    }
}
