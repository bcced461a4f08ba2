/*
 * Per-match targets: each required total and the time limit that GameController checks.
 */
using System;

[Serializable]
public class GameModel
{
	public string target;

	public float codingRequired;
	public float graphicRequired;
	public float soundRequired;
	public float designRequired;
	public float maxTimeAllowed = 1800f;
}
