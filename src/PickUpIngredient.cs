/*
 * Collects ingredients into a carried ball and delivers the ball for scoring. Touching an
 * ingredient adds its type to the list and its sprite to the holder, and fills the first empty
 * slot, up to the Growth Size. Touching the delivery box after a player's throw scores the list
 * for the ball's current team and destroys the ball.
 */
using System.Collections.Generic;
using UnityEngine;

public class PickUpIngredient : MonoBehaviour
{
    public List<GameManager.ingredients> ingredientsPickedUp;
    Throwable throwable;
    Growth growth;
    // Start is called before the first frame update
    void Start()
    {
        throwable = GetComponent<Throwable>();
        growth = GetComponent<Growth>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Ingredient")
        {
            // Pickup needs free room and an unheld ingredient. This ball must also be held while
            // the ingredient is in the air, or be loose while the ingredient is on the ground.
            if (growth.Size > ingredientsPickedUp.Count && 
                collision.gameObject.GetComponent<Throwable>().equipped==false && 
                (throwable.equipped && collision.gameObject.GetComponent<Throwable>().onGround==false || 
                !throwable.equipped && collision.gameObject.GetComponent<Throwable>().onGround))
            {
                    //Adds to your chicken ball
                    ingredientsPickedUp.Add(collision.gameObject.GetComponent<IngredientType>().Entry.Type);

                    gameObject.GetComponent<ingredientHolder>().AddIngredient(collision.GetComponent<SpriteRenderer>().sprite);

                    IngredientSlot firstSlot = GetFirstEmptySlot();
                    if(firstSlot != null)
                    {
                        firstSlot.Fill();
                    }
                    //Destroy ingredient
                    Destroy(collision.gameObject);
                    GetComponent<CircleCollider2D>().enabled = true;
               
            }
        }
        // Runs on every trigger contact, not only ingredient ones, and after any pickup above.
        if (throwable != null)
        {
            if (throwable.thrownBy != null)
            {
                if (throwable.thrownBy.GameObject.tag == "Player" && collision.gameObject.name == "DeliveryBox")
                {
                    Debug.Log(ingredientsPickedUp + " - " + throwable.currentTeam);
                    CalculatePizzaScore.GetIngredientsScore(ingredientsPickedUp, throwable.currentTeam);
                    collision.GetComponentInParent<Animator>().SetTrigger("Fire");

                    Destroy(gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Scans slots in child order under IngredientSlots and returns null when every slot is filled,
    /// in which case the pickup goes ahead without filling a slot.
    /// </summary>
    private IngredientSlot GetFirstEmptySlot()
    {
        IngredientSlot[] slots = growth.IngredientSlots.GetComponentsInChildren<IngredientSlot>();
        for (int i = 0; i < slots.Length; i++)
        {
            if (!slots[i].IsFilled)
            {
                return slots[i];
            }
        }
        return null;
    }
}
