using System.Collections.Generic;

public abstract class Foe : Fighter
{
	protected Foe() : base() { }

	/// <summary>
	/// Picks the skill this foe uses on its turn, with its targets.
	/// </summary>
	public abstract SkillInfos ChooseSkill(List<Player> alivePlayers, List<Foe> foes);
}
