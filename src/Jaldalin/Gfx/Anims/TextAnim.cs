using System;
using System.Collections.Generic;

using UnityEngine;

namespace Jaldalin.Gfx.Anims {
	/**
	 * <summary>Text drawn in one font and font size; its bounds are the size of the (wrapped) text.</summary>
	 */
	public class TextAnim : AnimObject {

		private string text;
		private Font font;
		private int fontSize;
		/** <summary>Colours that the "$n" codes in the text pick, by index.</summary> */
		protected Color32[] textColors;

		/** <summary>Creates a text; a null font means the default sans serif font.</summary> */
		public TextAnim(string name, int x, int y, string text, Font font, int fontSize, Align align = Align.Center) : base(name) {
			this.font = font ?? DEFAULT_SANS_FONT;
			this.fontSize = fontSize;
			// The material holds the tint and the opacity.
			gameObject.AddComponent<MeshRenderer>().material = new Material(DEFAULT_SHADER);
			setBounds(x, y, 0, 0, align);
			setText(text);
		}

		/** <summary>Estimated width in pixels of the widest line: half the font size per character.</summary> */
		public static int getTextWidth(string text, Font font, int fontSize) {
			int width = 0;
			if (text != null) {
				foreach (string line in text.Split('\n')) {
					width = Math.Max(width, line.Length * fontSize / 2);
				}
			}
			return width;
		}

		/** <summary>Splits the text into lines at its line breaks and, with a width above 0, between words so that each line fits the width.</summary> */
		internal static List<string> getLines(string text, Font font, int fontSize, int width) {
			List<string> lines = new List<string>();
			if (text != null) {
				foreach (string paragraph in text.Split('\n')) {
					string line = null;
					foreach (string word in paragraph.Split(' ')) {
						string longer = line == null ? word : line + " " + word;
						// A word wider than the width alone still gets its own line.
						if (line != null && width > 0 && getTextWidth(longer, font, fontSize) > width) {
							lines.Add(line);
							line = word;
						} else {
							line = longer;
						}
					}
					lines.Add(line);
				}
			}
			return lines;
		}

		public Font getFont() {
			return font;
		}

		public int getFontSize() {
			return fontSize;
		}

		public string getText() {
			return text;
		}

		/** <summary>Sets the text, wrapped to the width when it is above 0, and fits the bounds to it (one font size per line).</summary> */
		public void setText(string text = null, int width = 0) {
			this.text = text;
			List<string> lines = getLines(text, font, fontSize, width);
			int w = 0;
			foreach (string line in lines) {
				w = Math.Max(w, getTextWidth(line, font, fontSize));
			}
			setBounds(bounds.x, bounds.y, w, lines.Count * fontSize, bounds.align);
		}

		public void setTextColors(Color32[] textColors) {
			this.textColors = textColors;
		}
	}
}
