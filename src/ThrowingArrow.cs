/*
 * A sprite arrow whose alpha PlayerThrower toggles to show or hide the aim. LateUpdate keeps only
 * the z and w parts of the world rotation, dropping any x or y rotation set earlier in the frame.
 */
using UnityEngine;

public class ThrowingArrow : MonoBehaviour
{
    public Color Color
    {
        get
        {
            return GetComponent<SpriteRenderer>().color;   
        }
    }

    public GameObject GameObject
    {
        get
        {
            return gameObject;
        }
    }

    public void SetAlpha(float alpha)
    {
        GetComponent<SpriteRenderer>().color = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, GetComponent<SpriteRenderer>().color.b, alpha);
    }

    void LateUpdate ()
    {
        transform.rotation = new Quaternion(0, 0, transform.rotation.z, transform.rotation.w);
    }
}
