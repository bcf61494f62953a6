/*
 * Holds combat stats and actions shared by players and foes. UseSkill dispatches a skill by name,
 * through reflection, to a public method on the concrete class. Those methods call DealDamages or
 * ModifyStat, which change the target and push display records into FightManager's static queues.
 * statModifiers keeps one stage per stat, and GetModifiedStat uses it to scale attack and defense.
 */
using System.Collections.Generic;
using UnityEngine;

public class Fighter
{
    public string name;
    public int attack;
    public int defense;
    public int hp;
    public int maxHp;
    public int precision;

    public Dictionary<StatModifier.Stat, StatModifier> statModifiers;

    public struct SkillInfos
    {
        public string skillName;
        public List<Player> targetedPlayers;
        public List<Foe> targetedFoes;

        public SkillInfos(string _skillName, List<Player> _targetedPlayers, List<Foe> _targetedFoes)
        {
            skillName = _skillName;
            targetedPlayers = _targetedPlayers;
            targetedFoes = _targetedFoes;
        }
    }

    public void UseSkill(SkillInfos _skillInfos)
    {
        // Strips spaces and hyphens, so "Knife throw" becomes Knifethrow. GetMethod finds only
        // public methods, and an unmatched name leaves it null, so the call throws.
        string skillMethodName = _skillInfos.skillName.Replace(" ", "").Replace("-", "");
        GetType().GetMethod(skillMethodName).Invoke(this, new object[] { _skillInfos.targetedPlayers, _skillInfos.targetedFoes });
    }

    public void TakeDamages(int damages)
    {
        // Damage is divided by the modified defense with integer division, e.g. 48 / 4 = 12; a
        // defense of zero throws.
        hp -= damages / GetModifiedStat(StatModifier.Stat.DEFENSE);

        if (hp <= 0)
        {
            hp = 0;
            Die();
        }
    }

    protected void ResetStats()
    {
        statModifiers = new Dictionary<StatModifier.Stat, StatModifier>{
                                { StatModifier.Stat.ATTACK, new StatModifier() },
                                { StatModifier.Stat.DEFENSE, new StatModifier() }
                            };
    }

    /// <summary>
    /// Dying sets every stat stage back to a new StatModifier.
    /// </summary>
    protected void Die()
    {
        ResetStats();
    }

    public int GetModifiedStat(StatModifier.Stat stat)
    {
        // The constructor and ResetStats build a dictionary holding only ATTACK and DEFENSE, so
        // any other stat fails at this lookup.
        float modifierValue = statModifiers[stat].GetModifierValue();

        switch (stat)
        {
            case StatModifier.Stat.ATTACK:
                return Mathf.RoundToInt(attack * modifierValue);

            case StatModifier.Stat.DEFENSE:
                return Mathf.RoundToInt(defense * modifierValue);
        }
        return 0;
    }

    public void DealDamages(Fighter attacker, int attackDamages, Fighter target)
    {
        // The raw damage is the skill's base value times the attacker's modified attack. For
        // example, Slap gives 6 × 4 = 24 at an unmodified attack of 4.
        target.TakeDamages(attackDamages * attacker.GetModifiedStat(StatModifier.Stat.ATTACK));

        // Enqueued after TakeDamages, so the record carries the clamped HP left after the hit.
        FightManager.damageInfos.Enqueue(new FightManager.DamageInfo(target.name, target.hp, target.maxHp));
    }

    public StatModifier.StatModificationResult ModifyStat(StatModifier.Stat stat, int stageModifier){
        int previousStage = statModifiers[stat].stage;
        StatModifier.StatModificationResult result = statModifiers[stat].ModifyStat(stageModifier);

        // Queued with the stage's real move, so a capped change shows as it happened and a
        // rejected one not at all.
        if (result == StatModifier.StatModificationResult.MODIFIED)
            FightManager.buffInfos.Enqueue(new FightManager.BuffInfo(this.name, stat, statModifiers[stat].stage - previousStage));

        return result;
    }

    public Fighter()
    {
        precision = 100;
        statModifiers = new Dictionary<StatModifier.Stat, StatModifier>{
                                { StatModifier.Stat.ATTACK, new StatModifier() },
                                { StatModifier.Stat.DEFENSE, new StatModifier() }
                            };
    }
}
