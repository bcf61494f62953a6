/*
 * Runs a one-time cutscene. The first dialogue's callback brings the kid in, switches to his own
 * camera and walks him along a fixed path, then the second dialogue's callback loads the fight.
 * The static flag outlives scene reloads, so later starts skip all of it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AngryKidRoomFirstTime : MonoBehaviour
{
    private static bool scriptExecuted;

    public GameObject kabuto;
    public GameObject angryKid;
    public GameObject kidCamera;
    public GameObject mainCamera;

    void Start()
    {
        if (scriptExecuted)
            return;
        scriptExecuted = true;

        kabuto.SetActive(true);

        DialogueDisplayer.DisplayDialogue("AngryKidRoomFirstTimePart1", KidEntry);
    }

    void Update()
    {
    }

    void KidEntry()
    {
        StartCoroutine("KidEntryCoroutine");
    }

    IEnumerator KidEntryCoroutine()
    {
        angryKid.SetActive(true);
        angryKid.transform.position = new Vector3(-1.05f, -1.58f, -1f);
        mainCamera.SetActive(false);
        kidCamera.SetActive(true);

        // Each walk is yielded, so it finishes before the next begins: up to y -0.45, right to x
        // -0.03, then up to y -0.25.
        yield return angryKid.GetComponent<NpcAnimator>().WalkUp(-0.45f);
        yield return angryKid.GetComponent<NpcAnimator>().WalkRight(-0.03f);
        yield return angryKid.GetComponent<NpcAnimator>().WalkUp(-0.25f);

        DialogueDisplayer.DisplayDialogue("AngryKidRoomFirstTimePart2", StartFight);
    }

    void StartFight()
    {
        angryKid.GetComponent<StartFight>().LoadFightScene();
    }
}
