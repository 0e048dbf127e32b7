/*
 * Builds the address list model from stored addresses, giving each wrapped entry the current count
 * of existing entries as its position.
 */
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Connectors.Lib
{
    public sealed class ViewModelAddresses : ViewModelBaseList<Address, ViewModelAddress>
    {
        #region Constructors

        public ViewModelAddresses(IEnumerable<Address> addresses)
        {
            foreach (Address address in addresses)
            {
                Add(new ViewModelAddress(this.Existing.Count, address));
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// After the base setup, a new entry gets House if it is the first, otherwise Other.
        /// </summary>
        protected override void Init(ViewModelAddress vm)
        {
            base.Init(vm);
            vm.ReInitAddressType();
        }

        #endregion Methods
    }
}
