// Stand-in for TextMeshPro (TMPro): a text label; setting its text prints it with the object's name.
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : Component
	{
		private string content;

		public Color faceColor;

		public string text
		{
			get => content;
			set
			{
				content = value;
				Debug.Log(name + ": " + value);
			}
		}
	}
}
