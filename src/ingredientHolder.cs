/*
 * Fills Image slots in call order from index zero, setting each slot's sprite and enabling it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ingredientHolder : MonoBehaviour
{   
    private int maxIngredients;
    public Image[] ingredients;
    private int iterator=0;
    public void AddIngredient(Sprite sprite){
        ingredients[iterator].sprite = sprite;

        ingredients[iterator].enabled=true;
        iterator++;
    }
  
}
