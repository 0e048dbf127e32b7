using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Documents.Lib
{
	/// <summary>
	/// Reports the progress of a background work to a progress dialog on its thread; Progress
	/// answers true once the user cancelled.
	/// </summary>
	public class DialogProgressWrapper
	{
		private readonly DialogProgress _dialog;
		private bool _cancelled;

		public DialogProgressWrapper(DialogProgress dialog)
		{
			Condition.ArgumentIsNotNull(dialog, nameof(dialog));
			_dialog = dialog;
			_dialog.Cancel += (sender, e) => _cancelled = true;
		}

		public bool Progress(int progress, int progressMax, string text)
		{
			if (_dialog.IsHandleCreated && !_dialog.IsDisposed)
			{
				_dialog.Invoke((MethodInvoker)(() => _dialog.SetProgress(progress, progressMax, text)));
			}
			return _cancelled;
		}
	}
}
