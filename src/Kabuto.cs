/*
 * Defines a playable fighter with fixed starting stats. Its public methods are skills that
 * UseSkill reaches by name, with spaces and hyphens removed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Kabuto : Player
{
    public Kabuto() : base()
    {
        name = "Kabuto";
        attack = 6;
        defense = 4;
        hp = 30;
        maxHp = 30;
        precision = 100;

        unlockedSkills = new List<string>{
            "Knife throw"
        };
    }

    public void Firecracker(List<Player> targetedPlayers, List<Foe> targetedFoes)
    {

        foreach (Foe targetedFoe in targetedFoes)
        {
            // Hits every foe in the list, each with base damage 15.
            DealDamages(this, 15, targetedFoe);
        }
    }

    public void Knifethrow(List<Player> targetedPlayers, List<Foe> targetedFoes)
    {
        DealDamages(this, 8, targetedFoes[0]);
    }

}
