/*
 * Base for playable fighters; the static players list is the party the fight scene reads.
 */
using System.Collections.Generic;

public abstract class Player : Fighter
{
	public static List<Player> players = new List<Player>();
	
	public List<string> unlockedSkills = new List<string>();

	protected Player() : base() { }
}
