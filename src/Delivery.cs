using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Delivery : MonoBehaviour
{
    public GameObject deliveryBox;


    // Start is called before the first frame update
    void Start()
    {

    }

}
