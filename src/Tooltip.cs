using UnityEngine;

/// <summary>
/// Holds the text shown over a button or an aura icon.
/// </summary>
public class Tooltip : MonoBehaviour
{
	public string toolTipText;

	/// <summary>
	/// Reached through SendMessage from StatController.
	/// </summary>
	void setTooltipMessage(string message){
		toolTipText = message;
	}
}
