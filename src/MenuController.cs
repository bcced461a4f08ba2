using UnityEngine;

/// <summary>
/// The profession menu: remembers the player whose button opened it.
/// </summary>
public class MenuController : MonoBehaviour
{
	public int playerId;

	/// <summary>
	/// Reached through SendMessage from ButtonController.OnMouseDown.
	/// </summary>
	void setPlayerId(int playerId){
		this.playerId = playerId;
	}
}
