/*
 * Drives the game scene by scene through simulated input and time: each test loads a scene,
 * presses or holds controls, advances time, and asserts on what the scene shows or which scene
 * comes next. The tests read and write static game state such as
 * DialogueManager.deactivatedDialogues, Movements.canMove, Controls.isValidating,
 * Settings.language and FightManager.foes. Checks find scene objects by name through
 * GameObject.Find, TextOf and ImageOf, so renaming an object in a scene breaks the matching test.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each part of the game, played from its scene.
/// </summary>
public class SceneTests : GameTest
{
    [Fact]
    public void IntroductionBookShowsFivePagesThenLoadsTheCave()
    {
        Load("Introduction");
        // No page exists before the first press; from then on, each press followed by one second
        // of time shows exactly the next page, so the Nth text is read right after the Nth press.
        Assert.Null(GameObject.Find("page1"));
        List<string> pages = new List<string>();
        for (int page = 1; page <= 5; page++)
        {
            Press(Controls.validate, 1f);
            pages.Add(TextOf("page" + page + " text"));
        }
        Assert.Equal(new[]
        {
            "Mushi ! Mushi !",
            "Je revins à moi.",
            "L’eau dissonante de la cascade sonnait comme un acouphène en mes oreilles.\n\nJe plissais les yeux, aveuglée par la lanterne que Kabuto me mettait en plein visage.",
            "Je la repoussai d’un revers du bras plutôt agressif.",
            "Le verre se brisa contre le sol et la flamme s’éteignit.\n\nJe regardai les alentours.",
        }, pages);

        // A sixth press removes page5 and leaves the back cover at z -1; only a further press plus
        // one frame switches the scene to Cave.
        Press(Controls.validate, 0.1f);
        Assert.Null(GameObject.Find("page5"));
        Assert.Equal(-1f, GameObject.Find("bookBackCover").transform.position.z);
        Press(Controls.validate);
        Time.RunFrame();
        Assert.Equal("Cave", Scene);
    }

    [Fact]
    public void DialogueShowsALineAPressWithItsSpeakerWhileTheHeroesWait()
    {
        // Introduction is added to deactivatedDialogues before Load, as in the other cave tests;
        // the direct DisplayDialogue call below still shows it.
        DialogueManager.deactivatedDialogues.Add("Introduction");
        Load("Cave");
        int ends = 0;
        DialogueDisplayer.DisplayDialogue("Introduction", () => ends++);
        Time.Run(0.5f);

        Text text = GameObject.Find("Text").GetComponent<Text>();
        Assert.StartsWith("Je suis bien chez moi", text.text);
        Assert.Equal(FontStyle.Italic, text.fontStyle);
        Assert.Equal(new Color(.12f, .12f, .12f), text.color);
        Assert.Equal("MushiTextBox", ImageOf("TextBox"));
        Assert.Equal("Mushi", ImageOf("Face"));
        Assert.False(Movements.canMove);

        // The press counts follow the dialogue's content: 4 presses reach Kabuto's first line, and
        // text style, box and face switch with the speaker.
        PressTimes(4, Controls.validate);
        Assert.Equal("Je suis désolé Mushi... Je ne voulais pas t’inquiéter.", text.text);
        Assert.Equal(FontStyle.Normal, text.fontStyle);
        Assert.Equal("KabutoTextBox", ImageOf("TextBox"));
        Assert.Equal("Kabuto", ImageOf("Face"));

        PressTimes(16, Controls.validate);
        Assert.Equal("Compris grande sœur\u00A0!", text.text);
        // The end callback has not run while the last line is on screen; it runs once when the box
        // closes, at the same point that movement comes back.
        Assert.Equal(0, ends);
        PressTimes(3, Controls.validate);
        Assert.Null(GameObject.Find("Text"));
        Assert.True(Movements.canMove);
        Assert.Equal(1, ends);
    }

    [Fact]
    public void TriggersShowTheirDialoguesOnSpawnOnCollisionAndOnValidateInside()
    {
        // Street opens its dialogue on load with no press, and six presses close it.
        Load("Street");
        Assert.Equal("Bon, on va où ?", TextOf("Text"));
        Time.Run(0.5f);
        PressTimes(6, Controls.validate);
        Assert.Null(TextOf("Text"));
        Time.Run(0.5f);

        // After 1.5 s of walking left, the next line is shown with Mushi at x -1.25, so walking
        // into a trigger opens its dialogue.
        Hold(Controls.left, 1.5f);
        Assert.Equal("Non mushi, on va au quartier riche là, pas au marché.", TextOf("Text"));
        Assert.Equal(-1.25f, GameObject.Find("Mushi").transform.position.x, 3);
        Time.Run(0.5f);
        Press(Controls.validate, 0.5f);

        // Standing inside this trigger shows nothing until validate is pressed; after walking down
        // out of it, validate shows nothing.
        Hold(Controls.right, 0.625f);
        Hold(Controls.up, 1f);
        Assert.Null(TextOf("Text"));
        Press(Controls.validate);
        Assert.Equal("C'est ici, il faudrait qu'on passe par cette fenêtre.", TextOf("Text"));
        Time.Run(0.5f);
        PressTimes(2, Controls.validate);
        Time.Run(0.5f);

        Hold(Controls.down, 1f);
        Press(Controls.validate);
        Assert.Null(TextOf("Text"));
    }

    [Fact]
    public void ArrowKeysWalkThePlayerExceptDuringADialogue()
    {
        DialogueManager.deactivatedDialogues.Add("Introduction");
        Load("Cave");
        Transform player = GameObject.Find("Mushi").transform;

        // The positions 1 and 0.5 after 0.5 s and 0.25 s tie these checks to the player's speed
        // and spawn point.
        Hold(Controls.right, 0.5f);
        Hold(Controls.up, 0.25f);
        Assert.Equal(1f, player.position.x, 3);
        Assert.Equal(0.5f, player.position.y, 3);

        // isValidating is true just after the press and is cleared by the next frame.
        Press(Controls.validate);
        Assert.True(Controls.isValidating);
        Time.RunFrame();
        Assert.False(Controls.isValidating);

        // While the Locked dialogue is open, holding left leaves x at 1.
        DialogueDisplayer.DisplayDialogue("Locked");
        Hold(Controls.left, 0.5f);
        Assert.Equal(1f, player.position.x, 3);
    }

    [Fact]
    public void WindowBreaksUnderThreePunchesThenTheRoomLoads()
    {
        Load("WindowBreak");
        // After 1.3 s only crack1 is shown and the flash is more than half opaque; by 4.3 s crack2
        // and crack3 both exist.
        Time.Run(1.3f);
        Assert.NotNull(GameObject.Find("crack1"));
        Assert.Null(GameObject.Find("crack2"));
        Assert.True(GameObject.Find("flash").GetComponent<RawImage>().color.a > 0.5f);
        Time.Run(3f);
        Assert.NotNull(GameObject.Find("crack2"));
        Assert.NotNull(GameObject.Find("crack3"));

        Time.Run(1f);
        Assert.Equal("Allons-y !", TextOf("Text"));
        Time.Run(0.5f);
        // Closing the last line does not change the scene at once; AngryKidRoom loads only after
        // another half second.
        Press(Controls.validate, 4f);
        Assert.Equal("WindowBreak", Scene);
        Time.Run(0.5f);
        Assert.Equal("AngryKidRoom", Scene);
    }

    [Fact]
    public void KidWalksInBetweenTheTwoDialoguesThenTheFightStartsOnlyOnce()
    {
        Load("AngryKidRoom");
        Assert.Equal("Wow, cette chambre est immense, il doit y avoir plein de choses à prendre.", TextOf("Text"));
        Assert.NotNull(GameObject.Find("Kabuto"));
        Time.Run(0.5f);
        PressTimes(4, Controls.validate);
        Assert.Null(TextOf("Text"));

        // Three seconds after the first dialogue closes, the kid stands near (-0.03, -0.25) and
        // the second dialogue opens; 5 presses and one frame then start the Fight scene.
        Time.Run(3f);
        Vector3 kid = GameObject.Find("angry kid").transform.position;
        Assert.Equal(-0.03f, kid.x, 3);
        Assert.Equal(-0.25f, kid.y, 3);
        Assert.Equal("Qui êtes-vous ? Qu'est-ce que vous faites dans ma chambre ?", TextOf("Text"));
        Time.Run(0.5f);
        PressTimes(5, Controls.validate);
        Time.RunFrame();
        Assert.Equal("Fight", Scene);

        // Reloading the room after the fight shows neither a dialogue nor the kid, because the
        // state kept from the first visit stops the encounter from repeating.
        Load("AngryKidRoom");
        Time.Run(3f);
        Assert.Null(TextOf("Text"));
        Assert.Null(GameObject.Find("angry kid"));
    }

    [Fact]
    public void HeroesWhoAttackBeatTheKidAndGoBackToTheRoom()
    {
        EnterFight();
        Assert.Equal("Sélectionner une action pour Mushi", TextOf("action"));
        Assert.Equal("angry kid", GameObject.Find("angry kid").GetComponent<SpriteRenderer>().sprite.name);
        // Two Choose(0, 0) calls pick the actions for the turn; the log then reports the kid's
        // attack lowered and its stage icon reads -1.
        Choose(0, 0);
        Choose(0, 0);
        Time.Run(0.8f);
        Assert.Equal("L'attaque de angry kid baisse", TextOf("action"));
        Time.Run(1f);
        Assert.Equal("-1", TextOf("angry kid attack icon stage"));
        int shownHp = int.Parse(TextOf("angry kid hp"));
        // Mid-turn the shown hp is only checked within 19 to 29; 3 s later it reads 18 and the
        // slider holds 18/30, about 0.6.
        Assert.InRange(shownHp, 19, 29);

        Time.Run(3f);
        Assert.Equal("18", TextOf("angry kid hp"));
        Assert.Equal(18f / 30f, GameObject.Find("angry kid hp bar").GetComponent<Slider>().value, 3);
        Assert.Equal("30", TextOf("Mushi hp"));
        Assert.Equal("23", TextOf("Kabuto hp"));

        // A second turn ends the fight, leaves FightManager.foes empty and returns to
        // AngryKidRoom.
        Choose(0, 1);
        Choose(0, 0);
        Time.Run(3f);
        Assert.Equal("AngryKidRoom", Scene);
        Assert.Empty(FightManager.foes);
    }

    [Fact]
    public void LightningFlashesTwiceAsTheTrackPassesEachThreshold()
    {
        Load("SimpleHeights");
        GameObject lightning = GameObject.Find("music").GetComponent<SimpleHeights>().lightning;
        List<float> flashes = new List<float>();
        bool wasOn = false;
        float start = Time.time;
        // Game time advances one frame at a time for 15 s, and the time of each switch of the
        // lightning from inactive to active is recorded.
        while (Time.time < start + 15f)
        {
            Time.RunFrame();
            if (lightning.activeSelf && !wasOn)
                flashes.Add(Time.time - start);
            wasOn = lightning.activeSelf;
        }
        // Four flashes in all; the first three fall near 12.75 s, 12.95 s and 14.15 s, and the
        // fourth is counted but not timed.
        Assert.Equal(4, flashes.Count);
        Assert.InRange(flashes[0], 12.7f, 12.8f);
        Assert.InRange(flashes[1], 12.9f, 13f);
        Assert.InRange(flashes[2], 14.1f, 14.2f);
    }

    [Fact]
    public void EnglishShowsTheTranslatedTexts()
    {
        // Settings.language is set before Load, so both the cave's first line and the fight's
        // action prompt come out in English.
        Settings.language = "English";
        Load("Cave");
        Assert.Equal("I'm right at home in my underground cave, which was also home to many insects along its watercourse", TextOf("Text"));
        DialogueManager.deactivatedDialogues.Add("Introduction");
        EnterFight();
        Assert.Equal("Select an action for Mushi", TextOf("action"));
    }
}
