/*
 * Shows three ingredient sprites, where slot k gets the map sprite for types[k], so types needs
 * three entries that are present in the map.
 */
using UnityEngine;
using UnityEngine.UI;

public class letterSpriteholder : MonoBehaviour
{
    public IngredientMap entry;
    public Image[] sprites;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void addSprites(GameManager.ingredients[] types ){
        for (int i=0; i<3; i++) {
           sprites[i].sprite= entry.GetEntry(types[i]).Sprite;
        }
    }
}
