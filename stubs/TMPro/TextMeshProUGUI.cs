// Stand-in for TMPro (TextMesh Pro): TMP_Text and TextMeshProUGUI, measuring text by its length; nothing is drawn.
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : MaskableGraphic
	{
		// Rich-text tags take no room, except an inline sprite, which is one character wide.
		private static readonly Regex SpriteTag = new Regex("<sprite[^>]*>", RegexOptions.IgnoreCase);
		private static readonly Regex AnyTag = new Regex("<[^>]*>");

		[SerializeField] private string m_text = string.Empty;
		[SerializeField] private float m_fontSize = 20f;

		public virtual string text
		{
			get { return m_text; }
			set { m_text = value; }
		}

		/// <summary>Each character is half the font size wide; a line is one font size high.</summary>
		private float CharWidth
		{
			get { return m_fontSize * 0.5f; }
		}

		private string[] Lines()
		{
			if (string.IsNullOrEmpty(m_text))
			{
				return new string[0];
			}
			string plain = AnyTag.Replace(SpriteTag.Replace(m_text, "#"), string.Empty);
			return plain.Split('\n');
		}

		/// <summary>Width of the longest line, unwrapped.</summary>
		public float preferredWidth
		{
			get
			{
				int longest = 0;
				foreach (var line in Lines())
				{
					longest = Math.Max(longest, line.Length);
				}
				return longest * CharWidth;
			}
		}

		/// <summary>Height of the lines, each wrapped to the label's width when it has one.</summary>
		public float preferredHeight
		{
			get
			{
				float width = rectTransform != null ? rectTransform.rect.width : 0f;
				int rows = 0;
				foreach (var line in Lines())
				{
					float lineWidth = line.Length * CharWidth;
					rows += width > 0f && lineWidth > width ? Mathf.CeilToInt(lineWidth / width) : 1;
				}
				return rows * m_fontSize;
			}
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}
}
