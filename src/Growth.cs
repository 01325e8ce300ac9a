/*
 * Grows a ball while it is airborne. StartGrow runs a per-frame coroutine that adds growth until a
 * threshold is reached, and then Grow raises Size, scales the object up and adds an animated
 * ingredient slot to the display. Growth ends on StopGrow or after one new slot. Size starts at 1
 * and is capped by growLimit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Growth : MonoBehaviour
{
    [SerializeField] private float growthGainSpeed;
    [SerializeField] private float growthNeededForNewSlot;
    [SerializeField] private float scaleIncreasePerGrowth;
    [SerializeField] private Image progressImage;
    [SerializeField] private RectTransform slotCountDisplay;
    [SerializeField] private RectTransform slotImage;
    [SerializeField] private int growLimit;
    public Transform IngredientSlots;

    private SpriteRenderer spriteRenderer;
    private Throwable throwable;

    private float growAmount;
    private bool isAirborne;

    public int Size { get; private set; }

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        throwable = GetComponent<Throwable>();

        Size = 1;
    }

    public void StartGrow()
    {
        if(Size >= growLimit)
        {
            return;
        }
       
        // The coroutine loop runs only while this flag is true, so clearing it ends growth after
        // the current frame.
        isAirborne = true;

        StartCoroutine(GrowSequence());
    }

    public void StopGrow()
    {
        isAirborne = false;

        StopCoroutine("GrowSequence");

    }

    private void Grow()
    {
        Size++;

        Vector2 newScale = transform.localScale;
        // With scaleIncreasePerGrowth 0.2, a scale of 1 becomes 1.2.
        newScale *= 1 + scaleIncreasePerGrowth;

        growAmount = 0;
        progressImage.fillAmount = 1 - growAmount / growthNeededForNewSlot;

        transform.DOScale(newScale, 0.35f);

        slotCountDisplay.localPosition -= new Vector3(0, 0.0175f);

        IngredientSlot slot = Instantiate(slotImage).GetComponent<IngredientSlot>();
        slot.transform.SetParent(slotCountDisplay);
        slot.transform.localScale = Vector3.zero;
        slot.transform.DOScale(1, 0.25f);

        CanvasGroup group = slot.gameObject.AddComponent<CanvasGroup>();
        group.alpha = 0;
        group.DOFade(1, 0.25f);

        // Ending the airborne state here limits each StartGrow to at most one new slot.
        StopGrow();
    }

    private IEnumerator GrowSequence()
    {
        while (isAirborne)
        {
            growAmount += growthGainSpeed * Time.deltaTime;
            // The image drains from full toward empty: with 10 growth needed and 2.5 gained, it
            // shows 0.75.
            progressImage.fillAmount = 1 - growAmount / growthNeededForNewSlot;

            if (growAmount >= growthNeededForNewSlot)
            {
                Grow();
            }

            yield return new WaitForEndOfFrame();
        }

        yield return null;
    }
}
