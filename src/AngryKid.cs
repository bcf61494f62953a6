using System.Collections.Generic;

public class AngryKid : Foe
{
    public AngryKid() : base()
    {
        // The name is the key in Skills.skills and the folder of the kid's art.
        name = "angry kid";
        attack = 5;
        defense = 4;
        hp = 30;
        maxHp = 30;
        precision = 100;
    }

    public override SkillInfos ChooseSkill(List<Player> alivePlayers, List<Foe> foes)
    {
        // The kid only knows FpsShoots, aimed at every hero still standing.
        return new SkillInfos("FpsShoots", new List<Player>(alivePlayers), foes);
    }

    public void FpsShoots(List<Player> targetedPlayers, List<Foe> targetedFoes)
    {
        foreach (Player targetedPlayer in targetedPlayers)
        {
            DealDamages(this, 10, targetedPlayer);
        }
    }
}
