/*
 * Fills the slider to 1 at a steady rate over GameLenght seconds, then drops the time label to
 * world height fallDistance with a bounce, then waits waitTime seconds in FixedUpdate before
 * loading the EndScreen scene; each stage starts from the previous tween's OnComplete.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class ProgressBar : MonoBehaviour
{
    public Slider slider;
    public float sliderValue = 0f;
    public float GameLenght;
    public Text timeText;
    public float fallDistance;
    public float fallLength;
    float waitCounter;
    public float waitTime;
    bool waiting = false;

    void Start()
    {
        slider.DOValue(1f, GameLenght).SetEase(Ease.Linear).OnComplete(() =>
        {
            TextFalls();

        });
    }

    private void TextFalls()
    {
        timeText.transform.DOMoveY(fallDistance,fallLength).SetEase(Ease.OutBounce).OnComplete(() =>
        {
            waiting = true;
           
            
        });

    }

    public void FixedUpdate()
    {
        if(waiting)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the counter
            // advances by one physics step per call.
            waitCounter += Time.deltaTime;
            if(waitCounter >= waitTime)
            {
                SceneManager.LoadScene("EndScreen");
            }
        }




    }
}
