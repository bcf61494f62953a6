/*
 * Starts a named dialogue from a scene object: on spawn, when a player object (one with Movements)
 * collides with it, or on validate while the player stands in its trigger. With displayOnce the
 * name goes into a static list that every instance shares and that survives scene changes, so no
 * trigger with that name shows it again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{
    public static List<string> deactivatedDialogues = new List<string>();
    public string dialogueName;

    public bool displayOnce;
    public bool displayOnSpawn;
    public bool displayOnCollision;
    public bool displayOnValidate;

    /// <summary>
    /// Set while a player collider stays in the trigger and cleared when it leaves.
    /// </summary>
    bool isTriggeredByPlayer = false;

    /// <summary>
    /// Handed to DialogueDisplayer, which runs it once the dialogue ends.
    /// </summary>
    public DialogueDisplayer.CompletedDialogueCallback completedDialogueCallback;

    // Start is called before the first frame update
    void Start()
    {
        if (displayOnSpawn)
        {
            StartDialogue();
        }
    }

    void Update()
    {
        if (displayOnValidate)
        {
            DisplayOnValidate();
        }
    }

    void DisplayOnValidate()
    {
        if (!isTriggeredByPlayer)
            return;
        if (!Input.GetKeyDown(Controls.validate))
            return;
        // Avoids reopening while a dialogue is open or within 0.5 s of its end.
        if (DialogueDisplayer.isDisplaying)
            return;
        StartDialogue();
    }

    public void StartDialogue()
    {
        if (deactivatedDialogues.Contains(dialogueName))
            return;
        // DisplayDialogue would ignore this call, so a displayOnce dialogue must not be marked shown.
        if (DialogueDisplayer.isDisplaying)
            return;
        DialogueDisplayer.DisplayDialogue(dialogueName, completedDialogueCallback);
        if (displayOnce)
            deactivatedDialogues.Add(dialogueName);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {

        if (!displayOnCollision)
            return;
        if(collision.gameObject.GetComponent<Movements>() == null)
            return;
        StartDialogue();
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<Movements>() == null)
            return;
        isTriggeredByPlayer = true;
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<Movements>() == null)
            return;
        isTriggeredByPlayer = false;
    }
}
