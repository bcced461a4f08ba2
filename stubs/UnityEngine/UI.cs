// Stand-in for Unity's UI components that the game's scripts use: they hold what would be drawn.
using System;

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Sprite sprite;
		float fill;

		/// <summary>
		/// Clamped to 0–1, as the engine does.
		/// </summary>
		public float fillAmount {
			get { return fill; }
			set { fill = Math.Clamp (value, 0f, 1f); }
		}
	}

	public class Text : Component
	{
		public string text;
	}
}
