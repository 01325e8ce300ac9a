/*
 * ScriptableObject asset that pairs GameManager.ingredients values with sprites, created from the
 * Assets/Create menu and looked up by type or at random.
 */
using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

[System.Serializable]
public class IngredientMap : ScriptableObject
{
    [System.Serializable]
    public class IngredientEntry
    {
        public GameManager.ingredients Type;
        public Sprite Sprite;
    }

    public List<IngredientEntry> ingredients;
#if UNITY_EDITOR
    [MenuItem("Assets/Create/IngredientMap")]
    public static void CreateAsset ()
    {
        ScriptableObjectUtility.CreateAsset<IngredientMap>();
    }
#endif

    public IngredientEntry GetRandomEntry() {
        // The int Range excludes its maximum, so any index from 0 to Count-1 can come back, and
        // the list must not be empty.
        return ingredients[Random.Range(0,ingredients.Count)];
    }

    public IngredientEntry GetEntry(GameManager.ingredients type) {
        // Returns the first matching entry, so later duplicates are ignored, and null when no
        // entry matches.
        for (int i = 0; i < ingredients.Count; i++) {
            if (ingredients[i].Type == type) {
                return ingredients[i];
            }
        }
        return null;
    }
}
