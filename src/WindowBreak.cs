/*
 * Plays the window-breaking scene once on start: three punches, each revealing a crack sprite with
 * a white flash, the last flash much slower. A dialogue follows, whose callback fades to black and
 * changes scene through the SceneChanger on this object. The arm poses and cracks are hidden first
 * so that only the sequence shows them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WindowBreak : MonoBehaviour
{
    public GameObject arm1;
    public GameObject arm2;
    public GameObject arm3;

    public GameObject windowBreak1;
    public GameObject windowBreak2;
    public GameObject windowBreak3;

    public RawImage flash;

    void Start()
    {
        arm1.SetActive(false);
        arm2.SetActive(false);
        arm3.SetActive(false);

        windowBreak1.SetActive(false);
        windowBreak2.SetActive(false);
        windowBreak3.SetActive(false);

        StartCoroutine("BreakWindowAnimation");
    }

    void Update()
    {

    }

    /// <summary>
    /// Shows arm poses 1, 2 and 3 for 1 s, 0.2 s and 0.05 s; hiding pose 3 first clears the
    /// previous punch.
    /// </summary>
    IEnumerator HitWindow()
    {
        arm3.SetActive(false);
        arm1.SetActive(true);
        yield return new WaitForSeconds(1);
        arm1.SetActive(false);
        arm2.SetActive(true);
        yield return new WaitForSeconds(.2f);
        arm2.SetActive(false);
        arm3.SetActive(true);
        yield return new WaitForSeconds(.05f); 
    }

    IEnumerator WhiteFlash(float flashingSpeed)
    {
        flash.color = new Color(1f, 1f, 1f, 1f);
        // Alpha drops by flashingSpeed/100 per frame: 5 fades in about 20 frames, 0.5 in about
        // 200.
        for (float alphaValue = 1f; alphaValue > 0f; alphaValue -= flashingSpeed/100)
        {
            flash.color = new Color(1f, 1f, 1f, alphaValue);
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator FadeOut()
    {
        flash.color = new Color(0f, 0f, 0f, 0f);
        // At 0.004 per frame, reaching full black takes about 250 frames.
        for (float alphaValue = 0f; alphaValue < 1f; alphaValue += .004f)
        {
            flash.color = new Color(0f, 0f, 0f, alphaValue);
            yield return new WaitForEndOfFrame();
        }

        GetComponent<SceneChanger>().ChangeScene();
    }

    void ChangeScene()
    {
        StartCoroutine("FadeOut"); 
    }

    IEnumerator BreakWindowAnimation()
    {
        yield return HitWindow();
        windowBreak1.SetActive(true);
        // Started rather than yielded, so the flash fades during the following wait.
        StartCoroutine("WhiteFlash", 5);

        yield return new WaitForSeconds(.25f);

        yield return HitWindow();
        windowBreak2.SetActive(true);
        StartCoroutine("WhiteFlash", 5);

        yield return new WaitForSeconds(.25f);

        yield return HitWindow();
        windowBreak3.SetActive(true);
        StartCoroutine("WhiteFlash", .5f);

        arm3.SetActive(false);
        arm1.SetActive(true);

        yield return new WaitForSeconds(1);

        DialogueDisplayer.DisplayDialogue("BreakWindow", ChangeScene);
    }
}
