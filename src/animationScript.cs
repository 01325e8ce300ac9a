/*
 * Passes animation requests to the Animator on the same GameObject as a named trigger or as the
 * isThisPlayerOne and BlueTeam bools.
 */
using UnityEngine;

public class animationScript : MonoBehaviour
{
    private Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void PlayAnimation(string transitionName)
    {
        animator.SetTrigger(transitionName);
    }

    public void isThisPlayerOne(bool answer)
    {
        // The bool setters fetch the Animator themselves, so they work even before Start has run.
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        animator.SetBool("isThisPlayerOne", answer);
    }

    public void isThisBlue(bool answer)
    {
         if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        animator.SetBool("BlueTeam", answer);
    }
}
