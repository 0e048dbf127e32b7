/*
 * Hosts an age-structure control in a dialog: the constructor sets grouping cutoff dates from
 * today, and ShowDialog rebuilds the control from balances and setting before showing it modally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Management
{
    public partial class FormDialogAgeStructure : FormDialog
    {
        public FormDialogAgeStructure()
        {
            InitializeComponent();

            // Day offsets from today, so +10 is today plus ten days; computed once at
            // construction.
            _controlAgeStructure.GroupingDates = new []{-1,0,+1,+2,+10,+20,+30,100,200,300}
                .Select(i=>DateTime.Today.AddDays(i)).ToArray();
        }

        public void ShowDialog(Form owner, IEnumerable<SimpleBalance> balances, PaymentSetting setting)
        {
            // Rebuild runs before the modal show so the control is filled when it appears.
            _controlAgeStructure.Rebuild(balances.ToArray(), setting);

            ShowDialog(owner);
        }
    }
}
