using System;
using System.Diagnostics;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Documents.Lib
{
	/// <summary>
	/// The explorer's control: it hosts the WPF view of the explorer (BellaZo.Documents.Lib.Wpf,
	/// built apart in bin/wpf) and hands it the view model. Where WPF is missing (Mono) the view
	/// can't be made: the control stays empty and the view model works on its own.
	/// </summary>
	public class ControlExplorer : ControlStandard
	{
		private const string _VIEW_TYPE = "BellaZo.Documents.Lib.Wpf.ExplorerHost, BellaZo.Documents.Lib.Wpf";

		private readonly dynamic _view;
		private object _dataContext;

		public ControlExplorer()
		{
			_view = CreateView();
			if (_view != null)
			{
				Control view = _view;
				view.Dock = DockStyle.Fill;
				Controls.Add(view);
			}
		}

		/// <summary>
		/// The view model (a ViewModelExplorer) the view shows.
		/// </summary>
		public object DataContext
		{
			get { return _dataContext; }
			set
			{
				_dataContext = value;
				if (_view != null)
				{
					_view.DataContext = value;
				}
			}
		}

		private static object CreateView()
		{
			try
			{
				return Activator.CreateInstance(Type.GetType(_VIEW_TYPE, true));
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Keine Ansicht des Explorers: " + ex.Message);
				return null;
			}
		}
	}
}
