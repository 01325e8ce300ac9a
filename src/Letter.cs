/*
 * Writes a random request letter and sets scoring from it. A name from KingNames and six distinct
 * random ingredients fill standardText. The first three ingredients score -2 and go to
 * goodSprites, the last three score 2 and go to badSprites, and every other ingredient scores 1.
 * Holding Y on any of controllers 1 to 4 loads scene 1 seven seconds later.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class Letter : MonoBehaviour
{

    public int informationCount;

    public string[] letterInformation;
    public string[] KingNames;
    public string standardText;

    public Text displayText;

    public letterSpriteholder goodSprites;
    public letterSpriteholder badSprites;

    private bool startTransition = false;
    // Start is called before the first frame update
    void Start()
    {
        // Seven entries: the name plus six ingredient names, matching the seven format arguments
        // in buildLetter.
        informationCount = 7;
    }

    // Update is called once per frame
    void Update()
    {
        for(int i = 0; i < 4; i++)
        {
            // Builds the names "Y-1" to "Y-4", matching the ControllerInput names.
            if (Input.GetButton(ControllerInput.Y_DEF + (i+1)))
            {
                Invoke("triggerSwitch", 7f);
                break;
            }
        }

        if (startTransition)
        {
            SceneManager.LoadScene(1);
        }
    }

    string[] formulateLetter()
    {
        string[] tempLetter = new string[informationCount];
        tempLetter[0] = KingNames[Random.Range(0, KingNames.Length)];
        int[] ingredients = new int[6];

        int attempts = 0;
        bool foundShitty = false;

        do {

            // Redraws all six until none repeat, which needs at least six ingredient values to
            // succeed.
            for (int ingredientIndex = 0; ingredientIndex < ingredients.Length; ingredientIndex++)
            {
                ingredients[ingredientIndex] = Random.Range(0, System.Enum.GetNames(typeof(GameManager.ingredients)).Length);
            }
            //Check for duplicates
            foundShitty = ContainsDuplicates(ingredients);
            attempts++;
            if (attempts >= 10000)
            {
                foundShitty = true;
                Debug.Log("Couldnt find good answer");
            }
        }
        while (foundShitty);

        goodSprites.addSprites(new GameManager.ingredients[]{ (GameManager.ingredients)ingredients[0] , (GameManager.ingredients)ingredients[1] , (GameManager.ingredients)ingredients[2] });
        badSprites.addSprites(new GameManager.ingredients[] { (GameManager.ingredients)ingredients[3], (GameManager.ingredients)ingredients[4], (GameManager.ingredients)ingredients[5] });
        // Resetting every modifier to 1 first keeps modifiers from an earlier letter out of this
        // one.
        for(int i = 0; i < GameManager.instance.pointModifiers.Length; i++)
        {
            GameManager.instance.pointModifiers[i] = 1;
        }
        for (int i = 0; i < ingredients.Length; i++)
        {

            if(i > 2)
            {
                GameManager.instance.pointModifiers[ingredients[i]] = 2;
            }
            else
            {
                GameManager.instance.pointModifiers[ingredients[i]] = -2;
            }
            // Offset by one because slot 0 holds the name.
            tempLetter[i+1] = System.Enum.GetName(typeof(GameManager.ingredients), ingredients[i]);
        }
        return tempLetter;
    }

    /// <summary>
    /// Compares every pair and returns true on the first match.
    /// </summary>
    bool ContainsDuplicates(int[] a)
    {
        for (int i = 0; i < a.Length; i++)
        {
            for (int j = i + 1; j < a.Length; j++)
            {
                if (a[i] == a[j])
                    return true;
            }
        }
        return false;
    }

    public void buildLetter()
    {
        letterInformation = formulateLetter();
        // standardText takes {0} as the name and {1} to {6} as the ingredients; then XX becomes a
        // line break, and BB and BE open and close bold.
        string tempText = string.Format(standardText, letterInformation[0], letterInformation[1], letterInformation[2], letterInformation[3], letterInformation[4], letterInformation[5], letterInformation[6]);
        tempText = tempText.Replace("XX", "\n");
        tempText = tempText.Replace("BE", "</b>");
        displayText.text = tempText.Replace("BB", "<b>"); ;
    }

    void triggerSwitch()
    {
        startTransition = true;
    }

}
