using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    public partial class ControlList
    {
        /// <summary>
        /// The objects of the selected rows.
        /// </summary>
        public IEnumerable<INumberNameDescriptionObject> GetSelected() => _list.GetSelected();

        /// <summary>
        /// Checks the given objects besides those already checked.
        /// </summary>
        public void AddChecked(IEnumerable<object> objects) => _list.SetChecked(_list.GetChecked().Cast<object>().Union(objects));

        /// <summary>
        /// Unchecks the given objects; the others stay as they are.
        /// </summary>
        public void RemoveChecked(IEnumerable<object> objects) => _list.SetChecked(_list.GetChecked().Cast<object>().Except(objects));
    }
}
