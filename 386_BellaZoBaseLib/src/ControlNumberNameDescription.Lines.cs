using System.Windows.Forms;

namespace BellaZo.Base.Lib
{
	public partial class ControlNumberNameDescription
	{
		/// <summary>
		/// Shows the description in a box of that many lines.
		/// </summary>
		public void SetNumberOfLinesTextboxDescription(int lines)
		{
			MelnoFen.Lib.Condition.ArgumentIs(lines, l => l > 0, nameof(lines));
			_textBoxDescription.Multiline = lines > 1;
			_textBoxDescription.ScrollBars = lines > 1 ? ScrollBars.Vertical : ScrollBars.None;
			_textBoxDescription.Height = lines * _textBoxDescription.Font.Height + 8;
		}
	}
}
