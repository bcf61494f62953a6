/*
 * Checks the game's rules and scenes on top of GameTest, which resets static state before each
 * test. The first tests call fighters, stat modifiers, skills, translation and dialogue lookup
 * directly and check the numbers and strings that come back. The later ones load whole scenes and
 * play them frame by frame with key presses. They then read texts, cursor positions, sprite alpha
 * and the active scene. Several of them set static state, such as a foe's hp or the deactivated
 * dialogues, before the scene loads.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StatModifierTests : GameTest
{
    [Fact]
    public void StageMovesWithinItsRangeAndScalesTheStat()
    {
        StatModifier modifier = new StatModifier();
        Assert.Equal(1f, modifier.GetModifierValue());

        // One step down from stage 0 gives stage -1 and a factor of 2/3, and two steps up from
        // there give stage 1 and 1.5, checked to five decimals.
        Assert.Equal(StatModifier.StatModificationResult.MODIFIED, modifier.ModifyStat(-1));
        Assert.Equal(-1, modifier.stage);
        Assert.Equal(2f / 3f, modifier.GetModifierValue(), 5);

        Assert.Equal(StatModifier.StatModificationResult.MODIFIED, modifier.ModifyStat(2));
        Assert.Equal(1.5f, modifier.GetModifierValue(), 5);

        // A change of 20 from stage 1 stops at 6, and any further rise returns UNCHANGED with the
        // stage kept; the same holds at -6.
        modifier.ModifyStat(20);
        Assert.Equal(6, modifier.stage);
        Assert.Equal(StatModifier.StatModificationResult.UNCHANGED, modifier.ModifyStat(1));
        Assert.Equal(6, modifier.stage);
        modifier.ModifyStat(-20);
        // Bodies move by velocity alone in this stub, with no gravity, unlike Unity, where a
        // dynamic Rigidbody2D also falls under Physics2D.gravity by default.
        Assert.Equal(StatModifier.StatModificationResult.UNCHANGED, modifier.ModifyStat(-1));
        Assert.Equal(-6, modifier.stage);
    }
}

public class FighterTests : GameTest
{
    static List<Foe> Target(Foe foe)
    {
        return new List<Foe> { foe };
    }

    [Fact]
    public void DamageIsSkillPowerTimesModifiedAttackOverDefense()
    {
        // The expected hp is integer arithmetic: 30 - 8 * 6 / 4 is 30 - 12 = 18, which the queued
        // damage record also reports, with a maximum of 30.
        Kabuto kabuto = new Kabuto();
        AngryKid kid = new AngryKid();

        kabuto.UseSkill(new Fighter.SkillInfos("Knife throw", new List<Player>(), Target(kid)));
        Assert.Equal(30 - 8 * 6 / 4, kid.hp);
        FightManager.DamageInfo damage = FightManager.damageInfos.Dequeue();
        Assert.Equal(("angry kid", 18, 30), (damage.damageReceiver, damage.newHpValue, damage.maxHp));

        // One stage down turns the attack of 6 into 4, so the next throw leaves 18 - 8 = 10.
        kabuto.ModifyStat(StatModifier.Stat.ATTACK, -1);
        Assert.Equal(4, kabuto.GetModifiedStat(StatModifier.Stat.ATTACK));
        kabuto.UseSkill(new Fighter.SkillInfos("Knife throw", new List<Player>(), Target(kid)));
        Assert.Equal(18 - 8 * 4 / 4, kid.hp);

        // After the kid's defense drops a stage, the expectation divides by 3, and 32 / 3
        // truncates to 10, which brings hp to exactly 0.
        kid.ModifyStat(StatModifier.Stat.DEFENSE, -1);
        kabuto.UseSkill(new Fighter.SkillInfos("Knife throw", new List<Player>(), Target(kid)));
        Assert.Equal(10 - 8 * 4 / 3, kid.hp);
    }

    [Fact]
    public void HpStopsAtZeroAndTheFoeShootsEveryTargetedHero()
    {
        AngryKid kid = new AngryKid();
        List<Player> heroes = new List<Player> { new Mushi(), new Kabuto() };
        // Kabuto has 5 hp and a lowered attack, so the shot must stop hp at 0 and clear the attack
        // stage.
        heroes[1].hp = 5;
        heroes[1].ModifyStat(StatModifier.Stat.ATTACK, -1);

        // Mushi expects 35 - 50 / 6 = 27, and each hero gets one damage record, in list order.
        kid.UseSkill(kid.ChooseSkill(heroes, Target(kid)));
        Assert.Equal(35 - 50 / 6, heroes[0].hp);
        Assert.Equal(0, heroes[1].hp);
        Assert.Equal(0, heroes[1].statModifiers[StatModifier.Stat.ATTACK].stage);
        Assert.Equal(new[] { "Mushi", "Kabuto" }, FightManager.damageInfos.Select(damage => damage.damageReceiver));
    }
}

public class SkillsTests : GameTest
{
    [Fact]
    public void TheTableAnimatesPlayerSkillsAndAimsAtALivingHero()
    {
        EnterFight();
        Player.players[0].hp = 0;
        // Player 0 has 0 hp here, and the call runs on a task that must finish within a second, so
        // a call that never returns fails the test instead of hanging it.
        Assert.True(System.Threading.Tasks.Task.Run(() => Skills.Use("La parure", FightManager.foes[0], Player.players[0])).Wait(1000));

        Skills.Use("Seduction", FightManager.foes[0], Player.players[0]);
        Assert.Equal(3, FightManager.foes[0].attack);
    }
}

public class TranslateTests : GameTest
{
    [Fact]
    public void TextsShowInTheChosenLanguage()
    {
        Assert.Equal("C'est fermé.", Translate.translate("C'est fermé."));
        Assert.Equal("Tirs de FPS", Translate.TranslateFoeSkill("FpsShoots"));
        Assert.Equal("L'attaque de Kabuto augmente", Translate.GetBuffAction(new FightManager.BuffInfo("Kabuto", StatModifier.Stat.ATTACK, 1)));

        // In English, names without an entry, such as Mercy and Knife throw, come back unchanged,
        // and a drop of two stages reads "harshly".
        Settings.language = "English";
        Assert.Equal("It's locked.", Translate.translate("C'est fermé."));
        Assert.Equal("FPS shoots", Translate.TranslateFoeSkill("FpsShoots"));
        Assert.Equal("Mercy", Translate.TranslateFoeSkill("Mercy"));
        Assert.Equal("Kabuto's defense harshly falls", Translate.GetBuffAction(new FightManager.BuffInfo("Kabuto", StatModifier.Stat.DEFENSE, -2)));
        Assert.Equal("Knife throw", Translate.translate("Knife throw"));
    }
}

public class DialoguesTests : GameTest
{
    [Fact]
    public void LinesAreFoundByNameAndAnUnknownNameThrows()
    {
        Queue<Dialogues.DialogueLine> lines = null;
        // GetDialogue fills the queue passed by ref, and this entry holds two lines.
        Dialogues.GetDialogue("Angry Kid Window", ref lines);
        Assert.Equal(2, lines.Count);
        Assert.Equal(("C'est ici, il faudrait qu'on passe par cette fenêtre.", "Kabuto", false), (lines.Peek().text, lines.Peek().name, lines.Peek().isItalic));
        Assert.Equal(new[] { "My vegetables..." }, Dialogues.GetFightDialogue("vegetable seller", "EndFight"));

        Assert.ThrowsAny<System.Exception>(() => Dialogues.GetDialogue("Nowhere", ref lines));
        Assert.ThrowsAny<System.Exception>(() => Dialogues.GetFightDialogue("baker", "EndFight"));
    }
}

public class DialogueDisplayerTests : GameTest
{
    [Fact]
    public void ASecondDialogueAndAnEarlyPressAreIgnored()
    {
        DialogueManager.deactivatedDialogues.Add("Introduction");
        Load("Cave");
        int ends = 0;
        // The second call comes while the first dialogue runs, and ends reaching 1, not 11, shows
        // it was dropped with its callback.
        DialogueDisplayer.DisplayDialogue("AngryKidWindow", () => ends++);
        DialogueDisplayer.DisplayDialogue("Locked", () => ends += 10);
        Time.RunFrame();
        // This press, a frame after the dialogue opened, leaves the first line showing; only the
        // one after half a second moves on.
        Press(Controls.validate);
        Assert.Equal("C'est ici, il faudrait qu'on passe par cette fenêtre.", TextOf("Text"));

        Time.Run(0.5f);
        Press(Controls.validate);
        Assert.StartsWith("Ok, il nous faut un objet", TextOf("Text"));
        Press(Controls.validate);
        Assert.Equal(1, ends);

        // Just after a dialogue closes, a new one shows nothing a frame later, but the same call
        // half a second on shows its line at once.
        DialogueDisplayer.DisplayDialogue("Locked");
        Time.RunFrame();
        Assert.Null(TextOf("Text"));
        Time.Run(0.5f);
        DialogueDisplayer.DisplayDialogue("Locked");
        Assert.Equal("C'est fermé.", TextOf("Text"));
    }
}

public class DialogueManagerTests : GameTest
{
    [Fact]
    public void ADialogueShownOnceStaysShown()
    {
        Load("Cave");
        Assert.NotNull(TextOf("Text"));
        Load("Cave");
        Assert.Null(TextOf("Text"));

        Load("Street");
        DialogueManager sign = new GameObject("sign").AddComponent<DialogueManager>();
        sign.dialogueName = "Locked";
        sign.displayOnce = true;
        sign.displayOnSpawn = true;
        // Even with displayOnce set, an explicit StartDialogue after the spawn lines are pressed
        // through still shows the sign's line.
        Time.Run(0.5f);
        PressTimes(6, Controls.validate);
        Time.Run(0.5f);
        sign.StartDialogue();
        Assert.Equal("C'est fermé.", TextOf("Text"));
    }

    [Fact]
    public void OnlyThePlayerSetsOffACollision()
    {
        DialogueManager.deactivatedDialogues.Add("GoToRichDistrict");
        Load("Street");
        // At 1 unit a second for 1 s the crate would reach -2. The expected -1.25 puts its left
        // edge at -1.5, where a solid box of the Street stops it, and that touch starts no
        // dialogue.
        GameObject crate = new GameObject("crate");
        crate.transform.position = new Vector3(-1, -1, 0);
        crate.AddComponent<Rigidbody2D>().velocity = new Vector2(-1, 0);
        crate.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        Time.Run(1f);
        Assert.Equal(-1.25f, crate.transform.position.x, 3);
        Assert.Null(TextOf("Text"));
    }
}

public class FightTests : GameTest
{
    [Fact]
    public void CursorStaysPutAtTheEndsOfAList()
    {
        EnterFight();
        Assert.Null(TextOf("choice0"));
        Transform cursor = GameObject.Find("cursor").transform;
        Press(Controls.up);
        Assert.Equal(-2f, cursor.position.y);
        // Three down presses move the cursor only to -2.5, so it stays on the last entry.
        PressTimes(3, Controls.down);
        Assert.Equal(-2.5f, cursor.position.y);
        PressTimes(2, Controls.up);
        Press(Controls.validate, 0.05f);

        PressTimes(3, Controls.down);
        // Here two entries fill the list and the third slot is empty.
        Assert.Equal(("Seduction", "Slap", ""), (TextOf("choice0"), TextOf("choice1"), TextOf("choice2")));
        Assert.Equal(-2.5f, cursor.position.y);
        Press(Controls.validate, 0.05f);
        Assert.Null(TextOf("choice0"));
        Choose(0, 0);
        Assert.Equal("Mushi utilise Slap", TextOf("action"));
    }

    [Fact]
    public void TheFoesDeathEndsTheFightBeforeTheNextHeroActs()
    {
        // The foe's hp is set before the fight. Once both heroes choose and 1.25 s pass, the scene
        // is AngryKidRoom again and no damage is left queued.
        FightManager.foes[0].hp = 6;
        EnterFight();
        Choose(0, 1);
        Choose(0, 0);
        Time.Run(1.25f);
        Assert.Equal("AngryKidRoom", Scene);
        Assert.Empty(FightManager.damageInfos);
    }

    [Fact]
    public void LosingEveryHeroFadesToGameOverThenValidateLoadsTheCave()
    {
        EnterFight();
        // Turns 0 to 2 choose for two heroes and turns 3 and 4 for one.
        for (int turn = 0; turn < 5; turn++)
        {
            Choose(1, 0);
            if (turn < 3)
                Choose(1, 0);
            Time.Run(1.5f);
        }
        SpriteRenderer gameOver = GameObject.Find("gameOver").GetComponent<SpriteRenderer>();
        Assert.Null(GameObject.Find("fightCanvas"));
        Assert.InRange(gameOver.color.a, 0.001f, 0.99f);
        Assert.All(Player.players, player => Assert.Equal(player.maxHp, player.hp));

        // The press during the fade keeps the Fight scene even once the alpha reaches 1; only the
        // next press brings up the Cave.
        Press(Controls.validate);
        Time.Run(1f);
        Assert.True(gameOver.color.a >= 1f);
        Assert.Equal("Fight", Scene);
        Press(Controls.validate);
        Time.RunFrame();
        Assert.Equal("Cave", Scene);
    }

    [Fact]
    public void HeroesFallingToOneShotFadeToGameOverOnce()
    {
        EnterFight();
        Player.players.ForEach(player => player.hp = 1);
        Choose(1, 0);
        Choose(1, 0);
        SpriteRenderer gameOver = GameObject.Find("gameOver").GetComponent<SpriteRenderer>();
        // This runs up to 600 frames, ten seconds of game time, until the fade starts; half a
        // second later the alpha must be between 0.4 and 0.6.
        for (int frame = 0; frame < 600 && gameOver.color.a == 0; frame++)
            Time.RunFrame();
        Time.Run(0.5f);
        Assert.InRange(gameOver.color.a, 0.4f, 0.6f);
    }
}

public class IntroductionTests : GameTest
{
    [Fact]
    public void APressDuringThePageTurnIsIgnored()
    {
        Load("Introduction");
        // Three presses 0.1 s and 0.2 s apart end on page 2, so not each of them turned a page.
        Press(Controls.validate, 0.1f);
        Press(Controls.validate, 0.2f);
        Press(Controls.validate, 1f);
        Assert.Equal("Je revins à moi.", TextOf("page2 text"));
        Assert.Equal(-1f, GameObject.Find("bookOpen").transform.position.z);
        Press(Controls.validate, 1f);
        Assert.Equal("L’eau dissonante", TextOf("page3 text").Substring(0, 16));
    }
}
