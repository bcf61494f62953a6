/*
 * Holds a static skill table and a dispatcher that maps skill names to private static methods. Use
 * and Check store the foe and player in static fields, then invoke the method named after the
 * skill with spaces and hyphens removed. Those methods and Animate read the stored fields, so each
 * effect applies to whatever the last Use or Check stored. Animate spawns the skill's first-frame
 * prefab and starts the SkillAnimator coroutine for it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skills : MonoBehaviour
{
    /// <summary>
    /// Keys are fighter names exactly as written, including case and spaces.
    /// </summary>
    public static Dictionary<string, List<string>> skills = new Dictionary<string, List<string>> {
        {
            "Mushi",
            new List<string>{
                "Seduction",
                "Bondage",
                "Swarm of Hoplia Coerulea",
                "Belittling"
            }
        },
        {
            "Kabuto",
            new List<string>{
                "Knife throw",
                "Firecracker",
                "Feint",
                "ratPack"
            }
        },
        {
            "angry kid",
            new List<string>{
                "Fps shoot"
            }
        },
        {
            "glass-blower",
            new List<string>{
                "Graphites"
            }
        },
        {
            "jeweler",
            new List<string>{
                "La parure",
                "Perce-oreille"
            }
        },
        {
            "vegetable seller",
            new List<string>{
                "Rotten tomatoes"
            }
        },
        {
            "clairvoyant",
            new List<string>{
                "Sharp cards"
            }
        },
        {
            "butcher",
            new List<string>{
                "Cleaver"
            }
        }
    };

    /// <summary>
    /// Shared by all calls and overwritten by each Use or Check.
    /// </summary>
    private static Foe foe;
    private static Player player;
    private static string skillName;

    public static bool isAnimating = false;

    private static SkillAnimator skillAnimator;


    // apply a skill with foe as target and player as user. skillName determines which skill is applied, like its name
    public static void Use(string _skillName, Foe _foe, Player _player)
    {
        skillName = _skillName;
        player = _player;
        foe = _foe;

        // For example, "Perce-oreille" runs Perceoreille and "Swarm of Hoplia Coerulea" runs
        // SwarmofHopliaCoerulea. A name with no match makes GetMethod return null, and Invoke then
        // throws.
        string methodName = skillName.Replace(" ", "").Replace("-", "");
        typeof(Skills).GetMethod(methodName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, null);
    }

    //checks if a skill can be used in a fight (like Knife-throw which cannot be used if player has no knife)
    public static bool Check(string skillName, Foe _foe, Player _player)
    {
        foe = _foe;
        player = _player;

        string methodName = skillName.Replace(" ", "").Replace("-", "");

        // Check("Knife throw") looks for CheckKnifethrow. If no such method exists, the skill
        // counts as usable.
        var methodInfo = typeof(Skills).GetMethod("Check" + methodName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
        if (methodInfo != null)
        {
            return (bool)methodInfo.Invoke(null, null);
        }

        return true;
    }

    // instantiates the sprite of the skill. nbSprites is the number of spriteS so that each sprite lasts a certain time.																																					
    private static void Animate(string skillName, int nbSprites)
    {
        isAnimating = true;

        // The path uses the stored player's name, so Use has to run before this.
        GameObject spritePreview = Resources.Load<GameObject>("Sprites/Animations/Skills/" + player.name + "/" + skillName + "/" + skillName + "_0");

        GameObject skillAnim = MonoBehaviour.Instantiate(spritePreview, new Vector3(0, -0.5f / 2.5f, 0), Quaternion.identity);

        // Unity's bool conversion treats a destroyed component as false, so the lookup by object
        // name runs again after a scene change.
        if (!skillAnimator)
        {
            skillAnimator = GameObject.Find("SkillAnimator").GetComponent<SkillAnimator>();
        }

        // The tuple bundles both values into the single argument that a coroutine started by name
        // can take.
        skillAnimator.StartCoroutine("AnimateSkill", (skillName, player.name));
    }


    private static void Seduction()
    {
        // Multiplies before dividing so the integer result truncates only once. For example,
        // attack 6 becomes 18 and then 4.
        foe.attack *= 3;
        foe.attack /= 4;
        Animate(skillName, 28);
    }

    private static void Bondage()
    {
        Animate(skillName, 18);
    }

    private static void SwarmofHopliaCoerulea()
    {
        // For example, precision 100 becomes 300 and then 75.
        foe.precision *= 3;
        foe.precision /= 4;
        Animate(skillName, 48);
    }

    private static void Belittling()
    {
        Animate(skillName, 12);
    }

    private static void Knifethrow()
    {
        Animate(skillName, 17);
    }

    private static void Firecracker()
    {
        Animate(skillName, 22);
    }

    private static void Feint()
    {

    }

    private static void ratPack()
    {
        // Unity's integer Range excludes the maximum, so this picks 1 to 4.
        int ratsNumber = Random.Range(1, 5);

        for (int i = 0; i < ratsNumber; i++)
        {

        }
    }

    private static Player getPlayerTargeted()
    {
        // Draws from the whole party, dead members included, so it redraws until it lands on a
        // player with HP above zero.
        int target = Random.Range(0, Player.players.Count);

        while (Player.players[target].hp <= 0)
        {
            target = Random.Range(0, Player.players.Count);
        }
        return Player.players[target];
    }

    private static void Graphites()
    {
        Random.Range(0, Player.players.Count);
    }

    private static void Laparure()
    {
        getPlayerTargeted();
    }

    private static void Perceoreille()
    {
        Random.Range(0, Player.players.Count);
    }

    private static void Rottentomatoes()
    {
        Random.Range(0, Player.players.Count);
    }

    private static void Sharpcards()
    {
        Random.Range(0, Player.players.Count);
    }

    private static void Cleaver()
    {
        Random.Range(0, Player.players.Count);
    }

}
