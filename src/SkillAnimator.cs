/*
 * Plays one skill animation. It loads a prefab from Resources, spawns it, and waits for the length
 * of its animator's current state before the coroutine ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillAnimator : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Takes a tuple because StartCoroutine with a method name passes only one argument, as
    /// Skills.Animate does.
    /// </summary>
    public IEnumerator AnimateSkill((string skillName, string user) data)
    {
        string skillName = data.skillName;
        string user = data.user;

        // For example, user Kabuto and skill "Knife throw" load
        // Sprites/Animations/Skills/Kabuto/Knife throw/Knife throw_0.
        GameObject spritePreview = Resources.Load<GameObject>(
                "Sprites/Animations/Skills/" + user + "/" + skillName + "/" + skillName + "_0"
            );

        GameObject skillAnim = Instantiate(
            spritePreview,
            new Vector3(0, -0.51f / 2, 0),
            Quaternion.identity
        );

        skillAnim.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

        Animator skillAnimator = skillAnim.GetComponent<Animator>();

        float totalAnimLength = skillAnimator.GetCurrentAnimatorStateInfo(0).length;

        // Destroy is scheduled for the same time the wait ends, so the spawned object goes away as
        // the coroutine finishes.
        Destroy(skillAnim, totalAnimLength);

        yield return new WaitForSeconds(totalAnimLength);
    }
}
