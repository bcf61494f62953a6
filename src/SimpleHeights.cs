/*
 * Starts the track, then each frame compares its playback time with the next threshold. Once a
 * threshold is passed it fires a double lightning flash and advances to the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleHeights : MonoBehaviour
{
    public GameObject lightning;

    /// <summary>
    /// Thresholds are checked in order, not sorted: 9 waits until 85 has passed, then fires on the
    /// next frame; 7 likewise follows 161.
    /// </summary>
    float[] lightningTimers = new float[] { 12.7f, 14.1f, 85f, 9f, 87.3f, 161f, 7f, 163.1f };
    int lightningIndex = 0;

    public AudioManager audioManager;
    // Start is called before the first frame update
    void Start()
    {
        audioManager.Play("Simple Heights");
    }

    // Update is called once per frame
    void Update()
    {
        if (lightningIndex < lightningTimers.Length && audioManager.GetTimer("Simple Heights") > lightningTimers[lightningIndex])
        {
            StartCoroutine(Lightning());
            lightningIndex++;
        }
    }

    /// <summary>
    /// Flash on for 0.1 s, off for 0.1 s, then on for 0.1 s.
    /// </summary>
    IEnumerator Lightning()
    {
        lightning.SetActive(true);
        yield return new WaitForSeconds(.1f);
        lightning.SetActive(false);

        yield return new WaitForSeconds(.1f);

        lightning.SetActive(true);
        yield return new WaitForSeconds(.1f);
        lightning.SetActive(false);
    }
}
