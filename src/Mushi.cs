/*
 * Defines a playable fighter whose public methods are skills reached through Fighter.UseSkill.
 * Only Seduction and Slap are in unlockedSkills, so only those two appear in its fight menu.
 */
using System.Collections.Generic;

public class Mushi : Player
{
    public Mushi() : base()
    {
        name = "Mushi";
        attack = 4;
        defense = 6;
        hp = 35;
        maxHp = 35;
        precision = 100;

        unlockedSkills = new List<string>{
            "Seduction",
            "Slap"
        };
    }

    public void Slap(List<Player> targetedPlayers, List<Foe> targetedFoes)
    {
        DealDamages(this, 6, targetedFoes[0]);
    }

    public void Seduction(List<Player> targetedPlayers, List<Foe> targetedFoes){
        // Lowers the first foe's attack by one stage and queues a buff record if the stage moved.
        targetedFoes[0].ModifyStat(StatModifier.Stat.ATTACK, -1);
    }

    public void Bondage(List<Player> targetedPlayers, List<Foe> targetedFoes)
    {
        DealDamages(this, 5, targetedFoes[0]);
    }

}
