/*
 * Measures how large a string draws in a given font and layout area, counting trailing spaces, and
 * holds two margin constants.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Raldador.Licensing.ISControls
{
	public struct BT
	{
		public const int LeftMargin = 7;
		public const int TextMargin = 7;
	}

	public class TextUtil
	{
		public static Size GetTextSize(Graphics graphics, string text, 
			Font font, Size size)
		{
			// Empty text returns Size.Empty, since a character range of length 0 cannot be
			// measured.
			if (text.Length == 0) return Size.Empty;
			StringFormat sf = new StringFormat();
			sf.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
			RectangleF rectf = new RectangleF(0f, 0f, 
				size.Width, size.Height);
			// One range covering the whole text makes the single region its full bounding box,
			// rounded to whole pixels.
			CharacterRange[] cr = {new CharacterRange(0, text.Length)};
			sf.SetMeasurableCharacterRanges(cr);
			Region[] regions = graphics.MeasureCharacterRanges(text, 
				font, rectf, sf);
			Rectangle brect = Rectangle.Round(
				regions[0].GetBounds(graphics));
			regions[0].Dispose();
			sf.Dispose();
			return new Size(
				brect.Width, brect.Height);
		}

		/// <summary>
		/// The private constructor stops instances; the class only offers static methods.
		/// </summary>
		private TextUtil()
		{
		}
	}
}
