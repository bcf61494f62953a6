/*
 * A stage from -6 to 6 on one stat. Each stage above 0 adds half the base stat, each stage below
 * divides it a step further: stage 1 gives 1.5, stage -1 gives 2/3.
 */
public class StatModifier
{
    public enum Stat {ATTACK, DEFENSE};
    public enum StatModificationResult {MODIFIED, UNCHANGED};

    const int minStage = -6;
    const int maxStage = 6;

    public int stage = 0;

    public float GetModifierValue()
    {
        if (stage >= 0)
            return (2f + stage) / 2f;
        return 2f / (2f - stage);
    }

    /// <summary>
    /// Moves the stage by stageModifier, capped to the range; UNCHANGED when it could not move.
    /// </summary>
    public StatModificationResult ModifyStat(int stageModifier)
    {
        int newStage = stage + stageModifier;
        if (newStage > maxStage)
            newStage = maxStage;
        if (newStage < minStage)
            newStage = minStage;

        if (newStage == stage)
            return StatModificationResult.UNCHANGED;
        stage = newStage;
        return StatModificationResult.MODIFIED;
    }
}
