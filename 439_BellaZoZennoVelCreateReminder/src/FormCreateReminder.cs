/*
 * Dialog that collects a report template and a set of open balances: the caller fills it through
 * the two AddRange overloads and later reads SelectedReportTemplate and GetSelectedBalances.
 * Changes to either control rerun UpdateCanAccept, which allows accepting only when a template is
 * chosen and at least one balance is selected.
 */
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaZo.ZennoVel.CreateReminder
{
    public partial class FormCreateReminder : FormDialog
    {
        public FormCreateReminder()
        {
            InitializeComponent();

            // The item list's Changed event is wired in the designer, so only the template choice
            // needs hooking here for both inputs to revalidate.
            _controlChoiceReportTemplate.Changed += (sender, e) => UpdateCanAccept();
        }

        #region Public Properties

        public IReportTemplate SelectedReportTemplate
        {
            get
            {
                return _controlChoiceReportTemplate.Selected;
            }
        }

        #endregion

        #region Public Methods

        public void AddRange(IEnumerable<IReportTemplate> reportTemplates)
        {
            _controlChoiceReportTemplate.Add(reportTemplates);
        }

        public void AddRange(IEnumerable<SimpleBalance> balances)
        {
            _controlOpenItemList.Set(balances);
            // Every open item starts selected, so the user deselects rather than selects.
            _controlOpenItemList.SelectAllOpenItems();
        }

        public IEnumerable<SimpleBalance> GetSelectedBalances()
        {
            return _controlOpenItemList.GetSelected();
        }

        #endregion

        #region Protected Methods

        protected override void UpdateCanAccept()
        {
            // The template check comes first, so with nothing chosen only the missing-template
            // message appears.
            if (!_controlChoiceReportTemplate.IsSelected)
            {
                CanNotAccept(Properties.Resources.MessageNoReportTemplateSelected);
            }
            else if (GetSelectedBalances().None())
            {
                CanNotAccept(Properties.Resources.MessageNoOpenItemsSelected);
            }
            else
            {
                CanAccept(string.Empty);
            }
        }

        #endregion

        #region Private Event Handling Methods

        private void ControlOpenItemList_Changed(object sender, EventArgs e)
        {
            UpdateCanAccept();
        }

        #endregion
    }
}
