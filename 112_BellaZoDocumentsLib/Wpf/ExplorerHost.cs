using System.Windows.Forms.Integration;

namespace BellaZo.Documents.Lib.Wpf
{
	/// <summary>
	/// The WinForms host of the explorer's view, made by ControlExplorer.
	/// </summary>
	public class ExplorerHost : ElementHost
	{
		private readonly ViewExplorer _view = new ViewExplorer();

		public ExplorerHost()
		{
			Child = _view;
		}

		public object DataContext
		{
			get { return _view.DataContext; }
			set { _view.DataContext = value; }
		}
	}
}
