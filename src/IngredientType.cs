/*
 * Holds an ingredient's map entry, whose Type the pickup code records.
 */
using UnityEngine;

public class IngredientType : MonoBehaviour
{
    public GameManager ingredientType;

    public IngredientMap.IngredientEntry Entry;
}
