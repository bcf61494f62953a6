/*
 * Shows dialogues through static state and a single scene instance: Awake builds the dialogue
 * canvas and stores the instance so static calls can start coroutines. DisplayDialogue fills a
 * line queue from Dialogues, shows the box, freezes player movement and shows the first line.
 * Update then shows one line per validate press. An empty queue ends the dialogue, restores
 * movement and runs the stored callback once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueDisplayer : MonoBehaviour
{
    /// <summary>
    /// True from DisplayDialogue until 0.5 s after the end, so the press that closed a dialogue
    /// cannot open another at once.
    /// </summary>
    public static bool isDisplaying = false;

    //List of lines displayed one after another
    static Queue<Dialogues.DialogueLine> displayQueue = new Queue<Dialogues.DialogueLine>();

    static Sprite MushiTextBox;
    static Sprite KabutoTextBox;
    static Sprite NeutralTextBox;

    static GameObject TextBox;
    static GameObject Text;
    static GameObject Face;

    /// <summary>
    /// Set in Awake, so a DialogueDisplayer must have woken before DisplayDialogue is first called.
    /// </summary>
    static DialogueDisplayer dialogueDisplayer;

    //Delegate to allow scripts to set a callback functions when dialogue is ends
    public delegate void CompletedDialogueCallback();
    /// <summary>
    /// Only one callback is held; each DisplayDialogue call replaces it.
    /// </summary>
    static CompletedDialogueCallback completedDialogueCallback = null;

    //Prevent skiping dialogue lines too fast
    static bool canChangeDialogue = false;

    private void Awake()
    {
        // Start all dialogues deactivated
        isDisplaying = false;
        dialogueDisplayer = this;

        //Load Textbox Sprites
        MushiTextBox = Resources.Load<Sprite>("Sprites/Dialogues/MushiTextBox");
        KabutoTextBox = Resources.Load<Sprite>("Sprites/Dialogues/KabutoTextBox");
        NeutralTextBox = Resources.Load<Sprite>("Sprites/Dialogues/NeutralTextBox");

        // Each awake instance creates its own canvas, and its parts are found by child name.
        GameObject DialogueCanvas = Instantiate(Resources.Load<GameObject>("Prefabs/UI/DialogueCanvas"), new Vector3(0,0,0), Quaternion.identity);

        //Load Textbox prefabs
        TextBox = DialogueCanvas.transform.Find("TextBox").gameObject;
        Text = DialogueCanvas.transform.Find("Text").gameObject;
        Face = DialogueCanvas.transform.Find("Face").gameObject;

        TextBox.SetActive(false);
        Text.SetActive(false);
        Face.SetActive(false);
    }

    public static void DisplayDialogue(string dialogueName, CompletedDialogueCallback callBack = null)
    {
        if (isDisplaying)
            return;
        completedDialogueCallback = callBack;

        TextBox.SetActive(true);
        Text.SetActive(true);
        Face.SetActive(true);

        Dialogues.GetDialogue(dialogueName, ref displayQueue);

        isDisplaying = true;
        Movements.canMove = false;

        // Lines can be skipped only 0.5 s after opening, so the key press that opened the dialogue
        // does not skip the first line.
        dialogueDisplayer.DisplayNextDialogueLine();
        dialogueDisplayer.StartCoroutine("DelayCanChangeDialogueSet", true);
    }

    IEnumerator DelayCanChangeDialogueSet(bool canChangeDialogueValue)
    {
        yield return new WaitForSeconds(.5f);
        canChangeDialogue = canChangeDialogueValue;
    }

    void EndOfDialogue()
    {
        // Cleared first so Update, which keeps running while isDisplaying stays true, cannot end
        // the dialogue again.
        canChangeDialogue = false;

        TextBox.SetActive(false);
        Text.SetActive(false);
        Face.SetActive(false);

        Movements.canMove = true;
      
        // The callback runs while isDisplaying is still true, so it must wait over 0.5 s before
        // starting another dialogue.
        dialogueDisplayer.StartCoroutine("DelayIsDisplayingSet", false);

        if (completedDialogueCallback != null)
        {
            completedDialogueCallback();
            completedDialogueCallback = null;
        }
    }
    IEnumerator DelayIsDisplayingSet(bool isDisplayingValue)
    {
        yield return new WaitForSeconds(.5f);
        isDisplaying = isDisplayingValue;
    }

    void DisplayNextDialogueLine()
    {
        if (displayQueue.Count == 0)
        {
            EndOfDialogue();
            return;
        }
        Dialogues.DialogueLine dialogueLine = displayQueue.Dequeue();

        // Mushi and Kabuto get their own boxes and other speakers the neutral one. The face is
        // loaded by speaker name and is null when no sprite has that name.
        TextBox.GetComponent<Image>().sprite = GetTextBoxSprite(dialogueLine.name);
        Text.GetComponent<Text>().text = Translate.translate(dialogueLine.text);
        Face.GetComponent<Image>().sprite = GetFace(dialogueLine.name);

        setFontStyle(Text.GetComponent<Text>(), dialogueLine.isItalic);
    }

    void setFontStyle(Text text, bool isItalic)
    {
        if (isItalic)
        {
            text.fontStyle = FontStyle.Italic;
            // Italic lines use dark grey, normal ones black.
            text.color = new Color(.12f, .12f, .12f);
        }
        else
        {
            text.fontStyle = FontStyle.Normal;
            text.color = new Color(0f, 0f, 0f);
        }
    }

    Sprite GetTextBoxSprite(string name)
    {
        if (name == "Mushi")
            return MushiTextBox;
        if (name == "Kabuto")
            return KabutoTextBox;
        return NeutralTextBox;
    }

    Sprite GetFace(string name)
    {
        return Resources.Load<Sprite>("Sprites/Dialogues/Faces/" + name);
    }


    bool NextDialogueLineShouldBeDisplayed()
    {
        if (!canChangeDialogue)
            return false;

        if (Input.GetKeyDown(Controls.validate))
            return true;
        return false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isDisplaying)
            return;
        if(!NextDialogueLineShouldBeDisplayed())
            return;
        DisplayNextDialogueLine();
    }
}
