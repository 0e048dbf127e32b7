using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.GARVALIA.CreateProceeding.Properties;
using BellaZo.GARVALIA.Lib;

namespace BellaZo.GARVALIA.CreateProceeding
{
	/// <summary>
	/// Dialog, um ein neues Verfahren anzulegen und die Einstellungen vorzunehmen.
	/// </summary>
	public class FormCreateProceeding : FormDialog
	{
		#region Instanzvariablen

		private readonly List<IProceeding> _availableProceedings = new List<IProceeding>();

		#endregion

		/// <summary>
		/// Standardkonstruktor.
		/// </summary>
		public FormCreateProceeding()
		{
			InitializeComponent();

			// Acceptance is re-evaluated on every change in the control.
			_controlCreateProceeding.Changed += ControlCerateProceeding_Changed;
		}
		#region Properties

		
		/// <summary>
		/// Das Konto zur Bestimmung der Abschreibung.
		/// </summary>
		public IMainAccount AccountDepreciation
		{
			get { return _controlCreateProceeding.AccountDepreciation; }
		}

		/// <summary>
		/// The document type selected in the control; acceptance does not require it.
		/// </summary>
		public IDocumentType DocumentType
		{
			get { return _controlCreateProceeding.DocumentType; }
		}

		/// <summary>
		/// Die Beschreibung des anzulegenden Verfahrens.
		/// </summary>
		public string ProceedingDescription
		{
			get { return _controlCreateProceeding.ProceedingDescription; }
		}

		/// <summary>
		/// Der Name des anzulegenden Verfahrens.
		/// </summary>
		public string ProceedingName
		{
			get { return _controlCreateProceeding.ProceedingName; }
		}

		/// <summary>
		/// Der Kurzname des zu bestimmenden Verfahrens.
		/// </summary>
		public string ProceedingNumber
		{
			get { return _controlCreateProceeding.ProceedingNumber; }
		}

		#endregion
		#region Methoden

		public void Add(IEnumerable<IDocumentType> documentTypes)
		{
			// The sequence is enumerated once here, so later changes to it do not reach the
			// control.
			_controlCreateProceeding.Add(documentTypes.ToArray());
		}

		public void Add(IEnumerable<IProceeding> proceedings)
		{
			// Calls accumulate; earlier proceedings are never removed, and only those returned by
			// Available() are kept.
			_availableProceedings.AddRange(proceedings.Available());
		}

		public void Add(IEnumerable<IMandatoryClient> mandatoryClients)
		{
			_controlCreateProceeding.Add(mandatoryClients.ToArray());
		}

		protected override void UpdateCanAccept()
		{
			// The checks run in this order and the first failing one sets the status text, so an
			// empty number hides every later problem.
			if (string.IsNullOrEmpty(_controlCreateProceeding.ProceedingNumber))
			{
				CanNotAccept(Resources.StatusEnterProceedingNumber);
				return;
			}

			// Exact, case-sensitive match, and only against proceedings kept by Available(), so a
			// number differing only in case counts as unique.
			if (_availableProceedings.Any(p => p.Number == _controlCreateProceeding.ProceedingNumber))
			{
				CanNotAccept(Resources.StatusProceedingNumberNotUnique);
				return;
			}

			// A name of only spaces passes this check.
			if (string.IsNullOrEmpty(_controlCreateProceeding.ProceedingName))
			{
				CanNotAccept(Resources.StatusEnterProceedingName);
				return;
			}

			if (_controlCreateProceeding.AccountDepreciation == null)
			{
				CanNotAccept(Resources.StatusSelectAccountDepreciation);
				return;
			}

			CanAccept(Resources.StatusReady);
		}

		/// <summary>
		/// Wird aufgerufen, wenn sich der ControlCreateProceeding ändert.
		/// </summary>
		private void ControlCerateProceeding_Changed(object sender, EventArgs e)
		{
			UpdateCanAccept();
		}

		/// <summary>
		/// Gibt die vom Dialog verwendeten Ressourcen frei.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
		#region Vom Windows Form Designer generierter Code

		/// <summary>
		/// Wird benötigt, um die Eigenschaften des Dialog der Gestaltungsoberfläche
		/// lesen zu können.
		/// </summary>
		private IContainer components;

		private ControlCreateProceeding _controlCreateProceeding;

		
		/// <summary>
		/// Benötigte Methode für die Designerunterstützung - 
		/// Der Inhalt der Methode darf nicht mit einem Code-Editor verändert
		/// werden.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			_controlCreateProceeding = new ControlCreateProceeding();
			_panelContent.SuspendLayout();
			SuspendLayout();
			_panelButtons.Location = new System.Drawing.Point(0, 192);
			_panelButtons.Size = new System.Drawing.Size(584, 40);
			_panelContent.Controls.Add(_controlCreateProceeding);
			_panelContent.Size = new System.Drawing.Size(584, 192);
			_controlCreateProceeding.ContextMain = null;
			_controlCreateProceeding.DefaultContextMenuStrip = null;
			_controlCreateProceeding.Dock = System.Windows.Forms.DockStyle.Fill;
			_controlCreateProceeding.Location = new System.Drawing.Point(8, 16);
			_controlCreateProceeding.Name = "_controlCreateProceeding";
			_controlCreateProceeding.Size = new System.Drawing.Size(568, 168);
			_controlCreateProceeding.TabIndex = 0;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CanAcceptDialog = true;
			ClientSize = new System.Drawing.Size(584, 254);
			MinimumSize = new System.Drawing.Size(0, 0);
			Name = "FormCreateProceeding";
			Text = "Verfahren anlegen";
			_panelContent.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion
	}
}
