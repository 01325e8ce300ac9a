/*
 * Shows an ingredient slot's filled image, hiding it at start by zeroing its alpha and fading it
 * in over a quarter second when Fill is called.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class IngredientSlot : MonoBehaviour
{
    public Image FilledImage;
    public bool IsFilled { get; private set; }

    private void Start()
    {
        Color c = FilledImage.color;
        c.a = 0;
        FilledImage.color = c;
    }

    public void Fill()
    {
        IsFilled = true;
        FilledImage.DOFade(1, .25f);
    }
}
