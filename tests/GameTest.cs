using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The engine's state and the game's are static: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from the game's first state, with the example's scenes registered, and plays
/// it as a player would: keys pressed frame by frame, what shows read off the scene's objects.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        foreach (System.Type type in typeof(Fighter).Assembly.GetTypes().Where(type => !type.ContainsGenericParameters))
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(field => !field.IsLiteral && !field.IsInitOnly))
            {
                field.SetValue(null, field.FieldType.IsValueType ? System.Activator.CreateInstance(field.FieldType) : null);
            }
            if (type.TypeInitializer != null)
                RunAgain(type.TypeInitializer);
        }
        Scenes.Register();
    }

    /// <summary>
    /// Runs a static constructor once more, which reflection's Invoke no longer does.
    /// </summary>
    static void RunAgain(ConstructorInfo typeInitializer)
    {
        DynamicMethod method = new DynamicMethod("RunAgain", null, null, typeInitializer.Module, true);
        ILGenerator il = method.GetILGenerator();
        il.Emit(OpCodes.Call, typeInitializer);
        il.Emit(OpCodes.Ret);
        method.Invoke(null, null);
    }

    protected static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    /// <summary>
    /// Loads the scene and runs it up to its first frame.
    /// </summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Time.RunFrame();
        Time.RunFrame();
    }

    protected static void Press(KeyCode key, float thenWait = 0f)
    {
        Input.Press(key);
        Time.RunFrame();
        Time.Run(thenWait);
    }

    protected static void PressTimes(int count, KeyCode key)
    {
        for (int i = 0; i < count; i++)
        {
            Press(key);
        }
    }

    protected static void Hold(KeyCode key, float seconds)
    {
        Input.Hold(key);
        Time.Run(seconds);
        Input.Release(key);
    }

    /// <summary>
    /// The text of the active object of that name, or null where it does not show.
    /// </summary>
    protected static string TextOf(string name)
    {
        return GameObject.Find(name)?.GetComponent<Text>().text;
    }

    protected static string ImageOf(string name)
    {
        return GameObject.Find(name).GetComponent<Image>().sprite.name;
    }

    /// <summary>
    /// Reaches the fight as the angry kid's room starts it.
    /// </summary>
    protected static void EnterFight()
    {
        Load("AngryKidRoom");
        GameObject.Find("cutscene").GetComponent<AngryKidRoomFirstTime>().angryKid.GetComponent<StartFight>().LoadFightScene();
        Time.RunFrame();
        Time.RunFrame();
    }

    /// <summary>
    /// Picks the category, then the entry in it, for the hero whose turn it is.
    /// </summary>
    protected static void Choose(int category, int entry)
    {
        PressTimes(category, Controls.down);
        Press(Controls.validate, 0.05f);
        PressTimes(entry, Controls.down);
        Press(Controls.validate, 0.05f);
    }
}
