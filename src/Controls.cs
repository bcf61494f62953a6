/*
 * Holds the game's key bindings as static fields, read by the book, dialogue and trigger scripts.
 * Each physics step it also sets the static isValidating flag from the validate key.
 */
using UnityEngine;

public class Controls : MonoBehaviour
{
    public static bool isValidating;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (Input.GetKeyDown(validate))
            isValidating = true;
        else
            isValidating = false;
    }

    /// <summary>
    /// Static, so changing a binding affects every reader at once.
    /// </summary>
    public static KeyCode right = KeyCode.RightArrow;
    public static KeyCode left = KeyCode.LeftArrow;
    public static KeyCode up = KeyCode.UpArrow;
    public static KeyCode down = KeyCode.DownArrow;
    public static KeyCode jump = KeyCode.Space;
    public static KeyCode validate = KeyCode.Return;
    public static KeyCode cancel = KeyCode.Backspace;
}
