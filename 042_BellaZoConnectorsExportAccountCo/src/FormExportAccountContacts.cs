/*
 * Lets the user pick a mandatory client and an output file path for exporting account contacts.
 * Combo box changes and text box changes both run UpdateCanAccept, which calls CanAccept only when
 * a client is selected and the path is not blank. The read-only path is set either through a save
 * dialog or, while still blank, from the selected client's text.
 */
using BellaZo;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaZo.Connectors.ExportAccountContacts
{
    public partial class FormExportAccountContacts : FormDialog, ISettingMandatoryClient
    {
        public FormExportAccountContacts()
        {
            InitializeComponent();

            _comboBoxMandatoryClient.Changed += _comboBoxMandatoryClient_Changed;
            // Any change to Path, including one from the save dialog or the default name,
            // re-checks acceptance.
            _textBox.TextChanged += (sender, e) => UpdateCanAccept();
            _buttonFile.Click += _buttonFile_Click;
        }

        public String Path
        {
            get => _textBox.Text;
            set => _textBox.Text = value;
        }


        public new IMandatoryClient? MandatoryClient
        {
            get => (IMandatoryClient?)_comboBoxMandatoryClient.Selected;
            set => _comboBoxMandatoryClient.Selected = (INumberNameDescriptionObject?)value;
        }


        public Boolean VisibleMandatoryClient
        {
            get => _tableLayoutPanel.IsVisibleRow(_labelMandatoryClient);
            // Shows or hides the row holding the client label; 24 matches that row's absolute
            // height in the designer.
            set => _tableLayoutPanel.SetRowVisible(_labelMandatoryClient, value, 24);
        }


        protected override void UpdateCanAccept()
        {
            if (MandatoryClient is null)
            {
                CanNotAccept(String.Empty);
                return;
            }

            if (String.IsNullOrWhiteSpace(Path))
            {
                CanNotAccept(String.Empty);
                return;
            }

            CanAccept(String.Empty);
        }


        private void _buttonFile_Click(Object? sender, EventArgs e)
        {
            // Seeding FileName with the current Path opens the dialog at the existing choice;
            // cancelling leaves Path unchanged.
            var result = new SaveFileDialog
            {
                FileName = Path,
            };
            if (result.ShowDialog() == DialogResult.OK)
            {
                Path = result.FileName;
            }
        }


        private void _comboBoxMandatoryClient_Changed(Object? sender, EventArgs e)
        {
            // This check runs before any default path is filled in; setting Path below raises
            // TextChanged, which checks again with the new path.
            UpdateCanAccept();

            if (MandatoryClient is not null && String.IsNullOrWhiteSpace(Path))
            {
                // Fills only a blank path, so a path already chosen is kept; for example, client
                // text "X" gives "X.xlsx" before ToValidFileName runs.
                Path = (MandatoryClient?.ToString() + ".xlsx").ToValidFileName();
            }
        }


        public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
        {
            _comboBoxMandatoryClient.Add(mandatoryClients);
        }
    }
}
