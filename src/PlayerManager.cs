/*
 * Replaces the party with fresh Mushi and Kabuto instances whenever this component wakes.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
	void Awake(){
		Player.players = new List<Player>{
            new Mushi(),
            new Kabuto()
        };
	}
}
