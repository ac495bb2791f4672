/*
 * Towers are added to lstPlayers as they are placed. Monsters ask for a count, a random tower or
 * the closest tower of a kind named by retrieveType. Every query first drops destroyed towers, so
 * they never appear in any answer.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The towers placed on the level, for the monsters that look for one.
/// </summary>
public class PlayerList : MonoBehaviour {

	public enum retrieveType {
		Dragon,
		Druid,
		Knight,
		Wizard,
		DruidAndKnight,
		DruidAndDragonAndKnight,
		DruidAndDragonAndKnightAndWizard
	}

	public List<Player> lstPlayers = new List<Player>();

	public void AddPlayer (Player playerScript) {
		lstPlayers.Add (playerScript);
	}

	public void RemovePlayer (int intInstanceId) {
		// Destroyed towers are swept out along with the one with that ID.
		lstPlayers.RemoveAll (p => p == null || p.GetInstanceID () == intInstanceId);
	}

	static bool Matches (Player p, retrieveType rt) {
		switch (rt) {
		case retrieveType.Dragon:
			return p.playerType == Player.PlayerType.Dragon;
		case retrieveType.Druid:
			return p.playerType == Player.PlayerType.Druid;
		case retrieveType.Knight:
			return p.playerType == Player.PlayerType.Knight;
		case retrieveType.Wizard:
			return p.playerType == Player.PlayerType.Wizard;
		case retrieveType.DruidAndKnight:
			return p.playerType == Player.PlayerType.Druid || p.playerType == Player.PlayerType.Knight;
		case retrieveType.DruidAndDragonAndKnight:
			// Every type except Wizard passes here; DruidAndDragonAndKnightAndWizard falls through
			// to the true below.
			return p.playerType != Player.PlayerType.Wizard;
		}
		return true;
	}

	List<Player> Retrieve (retrieveType rt) {
		lstPlayers.RemoveAll (p => p == null);
		return lstPlayers.FindAll (p => Matches (p, rt));
	}

	public int retrieveCount (retrieveType rt) {
		return Retrieve (rt).Count;
	}

	/// <summary>
	/// One tower of that kind at random, or null when there is none.
	/// </summary>
	public Player GetPlayer (retrieveType rt) {
		List<Player> lstFound = Retrieve (rt);
		if (lstFound.Count == 0) {
			return null;
		}
		// Random.Range with ints excludes its upper bound, so with 3 towers the index is 0, 1 or
		// 2.
		return lstFound[Random.Range (0, lstFound.Count)];
	}

	public Player GetClosestPlayer (retrieveType rt, Vector3 v3Position) {
		Player pClosest = null;
		foreach (Player p in Retrieve (rt)) {
			// On a tie the earlier tower in the list is kept; when nothing matches, null is
			// returned.
			if (pClosest == null || Vector3.Distance (p.transform.position, v3Position) < Vector3.Distance (pClosest.transform.position, v3Position)) {
				pClosest = p;
			}
		}
		return pClosest;
	}
}
