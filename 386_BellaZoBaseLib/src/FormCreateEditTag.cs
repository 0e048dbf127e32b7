/*
 * Tag entry dialog that exposes the name and value entered in the control, and checks again after
 * every Changed event whether OK may be pressed.
 */
#pragma warning disable

namespace BellaZo.Base.Lib
{
	using MelnoFen.Lib;
	
	
	public partial class FormCreateEditTag : FormDialog
	{
		public FormCreateEditTag()
		{
			InitializeComponent();

			_controlTag.Changed += (a, b) =>
			{
				UpdateStatus();
			};

			// Sets the initial button state before the first Changed event.
			UpdateStatus();
		}

		public string TagName => _controlTag.TagName;
		public string TagValue => _controlTag.TagValue;

		public void SetKnownTags(System.Collections.Generic.IEnumerable<Tag> knownTags)
		{
			_controlTag.SetKnownTags(knownTags);
		}

		private void UpdateStatus()
		{
			_buttonOK.Enabled = _controlTag.IsSufficient;

			base.Status = _buttonOK.Enabled ? string.Empty : "Das Merkmal muss festgelegt werden.";
		}
	}
}
#pragma warning restore
