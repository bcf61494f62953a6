/*
 * The host's part: builds each scene the engine would load from its scene file, with the objects
 * and public fields the scene file would set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code: Register pairs each name with its builder, which creates the objects
/// through Make and sets the fields the scripts read; Program calls Register before loading the
/// first scene.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("Introduction", Introduction);
        SceneManager.Register("Cave", Cave);
        SceneManager.Register("Street", Street);
        SceneManager.Register("WindowBreak", WindowBreak);
        SceneManager.Register("AngryKidRoom", AngryKidRoom);
        // Fight is not a start scene in Program; StartFight loads it by this name.
        SceneManager.Register("Fight", Fight);
        SceneManager.Register("SimpleHeights", SimpleHeights);
    }

    /// <summary>
    /// The position is set as given and is not made relative to the parent: Make("cursor", canvas,
    /// -3, -2) stands at (-3, -2, 0). z starts at 0, so Program's Covers ranks no sprite made here
    /// in front of another until z changes.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f)
    {
        GameObject obj = new GameObject(name);
        obj.transform.position = new Vector3(x, y, 0);
        if (parent != null)
            obj.transform.parent = parent.transform;
        return obj;
    }

    static GameObject WithSprite(GameObject obj, string spriteName)
    {
        obj.AddComponent<SpriteRenderer>().sprite = new Sprite(spriteName);
        return obj;
    }

    /// <summary>
    /// Program's Screen skips empty texts, so a label left at the default prints nothing until a
    /// script writes into it.
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static void Box(GameObject obj, float width, float height, bool isTrigger)
    {
        BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = isTrigger;
    }

    static DialogueManager Dialogue(GameObject obj, string dialogueName)
    {
        DialogueManager manager = obj.AddComponent<DialogueManager>();
        manager.dialogueName = dialogueName;
        return manager;
    }

    /// <summary>
    /// What every scene holds: the key bindings and the dialogue displayer.
    /// </summary>
    static void Common()
    {
        GameObject game = Make("Game");
        game.AddComponent<Controls>();
        game.AddComponent<DialogueDisplayer>();
    }

    static void Player(float x, float y)
    {
        // Movements looks up the Rigidbody2D in each FixedUpdate, so the body can be added after
        // it; a still body prints as "Mushi at (0.00, 0.00, 0.00)".
        GameObject player = WithSprite(Make("Mushi", null, x, y), "Mushi");
        player.AddComponent<Movements>();
        player.AddComponent<Rigidbody2D>();
        // The Cave door has a 1-unit box at x = 2. This half-unit box meets it once Mushi's centre
        // passes x = 1.25 (2 - 0.5 - 0.25).
        Box(player, 0.5f, 0.5f, false);
    }

    static void Introduction()
    {
        Common();
        GameObject cover = WithSprite(Make("bookCover"), "book cover");
        // At z = -1 the cover is in front of bookOpen, bookTurningPage and bookBackCover, all at
        // (0, 0, 0), so Covers hides their sprites while the cover shows.
        cover.transform.position = new Vector3(0, 0, -1);
        Introduction introduction = cover.AddComponent<Introduction>();
        introduction.bookOpen = WithSprite(Make("bookOpen"), "book open");
        introduction.bookTurningPage = WithSprite(Make("bookTurningPage"), "pageTurn_0");
        introduction.bookTurningPage.AddComponent<Animator>().AddClip("book turn page", 12f,
            Enumerable.Range(0, 6).Select(i => new Sprite("pageTurn_" + i)).ToArray());
        introduction.bookBackCover = WithSprite(Make("bookBackCover"), "book back cover");
        introduction.bookPages = Enumerable.Range(1, 5).Select(i =>
        {
            GameObject page = Make("page" + i);
            Label("page" + i + " text", page);
            return page;
        }).ToArray();
    }

    static void Cave()
    {
        Common();
        Make("PlayerManager").AddComponent<PlayerManager>();
        Player(0, 0);
        DialogueManager introduction = Dialogue(Make("introduction"), "Introduction");
        introduction.displayOnSpawn = introduction.displayOnce = true;
        GameObject door = WithSprite(Make("door", null, 2, 0), "door");
        Box(door, 1, 1, true);
        Dialogue(door, "Locked").displayOnValidate = true;
    }

    static void Street()
    {
        Common();
        Player(0, 0);
        DialogueManager richDistrict = Dialogue(Make("richDistrict"), "GoToRichDistrict");
        richDistrict.displayOnSpawn = richDistrict.displayOnce = true;
        GameObject barrier = WithSprite(Make("market barrier", null, -2, 0), "barrier");
        Box(barrier, 1, 3, false);
        Dialogue(barrier, "BlockMarket").displayOnCollision = true;
        GameObject window = WithSprite(Make("window", null, 0, 2), "window");
        // The trigger spans y 1.5 to 2.5, so Mushi, starting at the origin, reaches it once his
        // centre passes y = 1.25.
        Box(window, 1, 1, true);
        Dialogue(window, "AngryKidWindow").displayOnValidate = true;
    }

    static void WindowBreak()
    {
        Common();
        GameObject scene = Make("windowBreak");
        WindowBreak windowBreak = scene.AddComponent<WindowBreak>();
        scene.AddComponent<SceneChanger>().sceneName = "AngryKidRoom";
        // The arms share (-1, 0) and the cracks share (1, 0), all at z = 0. Covers needs a
        // strictly smaller z, so every active one with a sprite prints, not only the front one.
        windowBreak.arm1 = WithSprite(Make("arm1", null, -1, 0), "arm punch 1");
        windowBreak.arm2 = WithSprite(Make("arm2", null, -1, 0), "arm punch 2");
        windowBreak.arm3 = WithSprite(Make("arm3", null, -1, 0), "arm punch 3");
        windowBreak.windowBreak1 = WithSprite(Make("crack1", null, 1, 0), "window crack 1");
        windowBreak.windowBreak2 = WithSprite(Make("crack2", null, 1, 0), "window crack 2");
        windowBreak.windowBreak3 = WithSprite(Make("crack3", null, 1, 0), "window crack 3");
        windowBreak.flash = Make("flash").AddComponent<RawImage>();
        windowBreak.flash.color = new Color(1, 1, 1, 0);
    }

    static void AngryKidRoom()
    {
        Common();
        Make("PlayerManager").AddComponent<PlayerManager>();
        AngryKidRoomFirstTime cutscene = Make("cutscene").AddComponent<AngryKidRoomFirstTime>();
        cutscene.kabuto = WithSprite(Make("Kabuto", null, -0.5f, 0), "Kabuto");
        // Kabuto, the angry kid and kidCamera start inactive; FindObjectsOfType sees active
        // objects only, so none prints until activated.
        cutscene.kabuto.SetActive(false);
        cutscene.angryKid = WithSprite(Make("angry kid"), "angry kid");
        cutscene.angryKid.AddComponent<NpcAnimator>();
        cutscene.angryKid.AddComponent<Rigidbody2D>();
        cutscene.angryKid.AddComponent<Animator>();
        cutscene.angryKid.AddComponent<StartFight>();
        cutscene.angryKid.SetActive(false);
        cutscene.kidCamera = Make("kidCamera");
        cutscene.kidCamera.SetActive(false);
        cutscene.mainCamera = Make("mainCamera");
    }

    static GameObject HpBar(string owner, GameObject canvas)
    {
        // For "Mushi" this makes "Mushi hp bar" with the Slider, two plain children and the empty
        // labels "Mushi hp" and "Mushi max hp".
        GameObject bar = Make(owner + " hp bar", canvas);
        bar.AddComponent<Slider>();
        Make("Background", bar);
        Make("Fill Area", bar);
        Label(owner + " hp", bar);
        Label(owner + " max hp", bar);
        return bar;
    }

    static StatusIconManager StatusIcons(string owner, GameObject canvas)
    {
        StatusIconManager icons = Make(owner + " status", canvas).AddComponent<StatusIconManager>();
        icons.attackIcon = Make(owner + " attack icon", icons.gameObject);
        icons.defenseIcon = Make(owner + " defense icon", icons.gameObject);
        foreach (GameObject icon in new[] { icons.attackIcon, icons.defenseIcon })
        {
            icon.AddComponent<Image>().sprite = new Sprite(icon.name);
            Label(icon.name + " stage", icon);
            // Icons start hidden. The stage label is the only Text under each, and
            // DisplayStatModifierIcon finds it through GetComponentInChildren, which returns
            // nothing on an inactive object.
            icon.SetActive(false);
        }
        return icons;
    }

    static List<Transform> Positions(string name, float x, int count)
    {
        // The positions go down half a unit at a time from y = -2: Positions("choice position",
        // -1, 3) gives choice position0 to choice position2 at y -2, -2.5 and -3.
        return Enumerable.Range(0, count).Select(i => Make(name + i, null, x, -2 - 0.5f * i).transform).ToList();
    }

    static void Fight()
    {
        Common();
        GameObject canvas = Make("fightCanvas");
        GameObject manager = Make("SkillAnimator");
        FightManager fight = manager.AddComponent<FightManager>();
        manager.AddComponent<SkillAnimator>();

        fight.fightCanevas = canvas;
        // The cursor starts on category position0, at (-3, -2).
        fight.cursor = WithSprite(Make("cursor", canvas, -3, -2), "cursor");
        fight.attackCategoryText = Label("attack category", canvas, "Attack");
        fight.itemsCategoryText = Label("items category", canvas, "Items");
        fight.inCategoryTexts = Enumerable.Range(0, 3).Select(i => Label("choice" + i, canvas)).ToList();
        fight.actionDisplayer = Label("action", canvas);
        fight.categoryBackground = Make("categoryBackground", canvas);
        fight.inCategoryBackground = Make("inCategoryBackground", canvas);
        fight.skillAnimationBackground = Make("skillAnimationBackground", canvas);

        // Each player list is built in the same order, Mushi then Kabuto.
        fight.playersHpBars = new List<GameObject> { HpBar("Mushi", canvas), HpBar("Kabuto", canvas) };
        fight.foesHpBars = new List<GameObject> { HpBar("angry kid", canvas) };
        fight.playersSprites = new List<GameObject> { WithSprite(Make("Mushi", canvas, -2, 0), "Mushi"), WithSprite(Make("Kabuto", canvas, -1, 0), "Kabuto") };
        GameObject foe = Make("angry kid", canvas, 2, 0);
        // The foe has no sprite yet, so Screen skips it; foeSprites and foesSprites both point at
        // this one object.
        fight.foeSprites = new List<SpriteRenderer> { foe.AddComponent<SpriteRenderer>() };
        fight.foesSprites = new List<GameObject> { foe };
        fight.playersStatusIconManagers = new List<StatusIconManager> { StatusIcons("Mushi", canvas), StatusIcons("Kabuto", canvas) };
        fight.foesStatusIconManagers = new List<StatusIconManager> { StatusIcons("angry kid", canvas) };

        // It is fully transparent at first; Screen skips renderers with alpha 0, so it prints once
        // its alpha is raised.
        fight.gameOverBackground = WithSprite(Make("gameOver", null, 0, 5), "game over").GetComponent<SpriteRenderer>();
        fight.gameOverBackground.color = new Color(1, 1, 1, 0);
        fight.cursorCategoryPositions = Positions("category position", -3, 2);
        fight.cursorInCategoryPositions = Positions("choice position", -1, 3);
    }

    static void SimpleHeights()
    {
        Common();
        GameObject music = Make("music");
        SimpleHeights simpleHeights = music.AddComponent<SimpleHeights>();
        simpleHeights.lightning = WithSprite(Make("lightning"), "lightning");
        simpleHeights.lightning.SetActive(false);
        // AudioManager.Awake gives each entry of sounds its own AudioSource, so the array has to
        // be set before Awake runs; AddComponent itself does not run Awake. The clip below has 170
        // * 44100 samples at 44100 Hz, which AudioClip.Create turns into a length of 170 s.
        simpleHeights.audioManager = music.AddComponent<AudioManager>();
        // A blank clip of 170 s, past the last lightning threshold.
        simpleHeights.audioManager.sounds = new[] { new Sound { name = "Simple Heights", clip = AudioClip.Create("Simple Heights", 170 * 44100, 2, 44100, false), volume = 1f, pitch = 1f, loop = true } };
    }
}
