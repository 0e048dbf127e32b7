/*
 * Lets a user pick a day of month (1 to 31) and any of twelve numbered checkboxes.
 */
using System.Windows.Forms;

namespace BellaZo.ContinuousObligations.Lib
{
    /// <summary>
    /// Control für rekurrierende Daten
    /// </summary>
    public partial class ControlRecurringDates : MelnoFen.Lib.ControlStandard
    {
        public ControlRecurringDates()
        {
            // Must run first, since it creates every control that Dates and SetBegin read or
            // write.
            InitializeComponent();
        }
    }
}
