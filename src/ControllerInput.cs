/*
 * Reads one controller's axes and buttons from Input Manager names built as a prefix plus the
 * controller index + 1. Each instance takes the next index from a static counter when it wakes,
 * and SetIndex can overwrite that index afterwards.
 */
using UnityEngine;

public class ControllerInput : MonoBehaviour
{
    //Input name prefixes, followed by the controller number
    private const string HORIZONTAL_LEFT_DEF = "Horizontal-Left-";
    private const string HORIZONTAL_RIGHT_DEF = "Horizontal-Right-";

    private const string VERTICAL_LEFT_DEF = "Vertical-Left-";
    private const string VERTICAL_RIGHT_DEF = "Vertical-Right-";

    private const string A_DEF = "A-";
    private const string B_DEF = "B-";
    private const string X_DEF = "X-";
    public const string Y_DEF = "Y-";

    private const string TRIGGER_RIGHT_DEF = "Trigger-Right-";

    private int controllerIndex;

    public void Awake()
    {
        // Pre-incrementing the counter from -1 gives the first instance index 0, the second index
        // 1, and so on.
        SetIndex(++internalIndexCount);
    }

    private void OnDestroy()
    {
        // Only lowers the shared counter; indices already given to other instances stay as they
        // are.
        internalIndexCount--;
    }

    public void SetIndex(int index)
    {
        controllerIndex = index;
    }

    public int ControllerIndex => controllerIndex;
    /// <summary>
    /// Index 0 reads the axis "Horizontal-Left-1".
    /// </summary>
    public float HorizontalLeftInput => Input.GetAxis(HORIZONTAL_LEFT_DEF + (controllerIndex + 1));
    public float HorizontalRightInput => Input.GetAxis(HORIZONTAL_RIGHT_DEF + (controllerIndex + 1));

    public float VerticalLeftInput => Input.GetAxis(VERTICAL_LEFT_DEF + (controllerIndex + 1));
    public float VerticalRightInput => Input.GetAxis(VERTICAL_RIGHT_DEF + (controllerIndex + 1));

    public bool A => Input.GetButton(A_DEF + (controllerIndex + 1));
    public bool B => Input.GetButton(B_DEF + (controllerIndex + 1));
    public bool X => Input.GetButton(X_DEF + (controllerIndex + 1));
    public bool Y => Input.GetButton(Y_DEF + (controllerIndex + 1));

    public bool TriggerRight => Input.GetButton(TRIGGER_RIGHT_DEF + (controllerIndex + 1));




    private static int internalIndexCount = -1;
}
