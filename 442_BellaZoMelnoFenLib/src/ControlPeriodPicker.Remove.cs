using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    public partial class ControlPeriodPicker
    {
        /// <summary>
        /// Takes the named periods of the name (and their menu entries) from the picker.
        /// </summary>
        public void RemoveDatePeriods(string name)
        {
            foreach (var datePeriod in _datePeriods.Where(p => p.Name == name).ToList())
            {
                _datePeriods.Remove(datePeriod);
                var item = ContextMenuStrip?.Items.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Text == datePeriod.ToString());
                if (item != null)
                {
                    ContextMenuStrip.Items.Remove(item);
                }
            }
        }
    }
}
