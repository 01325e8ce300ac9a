/*
 * Holds an Animation reference set in the inspector, and its Start and Update do nothing.
 */
using UnityEngine;

public class movementSprites : MonoBehaviour
{
    [SerializeField] private Animation idleAnimation; 

      // Start is called before the first frame update
    [SerializeField]
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
