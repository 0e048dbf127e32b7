/*
 * Shared base contracts: a flags enum that selects real transaction data, dynamic data or both, an
 * interface that pairs a mandatory client with a visibility switch under property-change
 * notification, a generic priority-queue contract, and a write-only hook for handing a control its
 * default accounting unit.
 */
using System;

namespace BellaZo.Base.Lib
{
    [Flags]
    public enum TransactionDataEnum
    {
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameTransactionDataEnumRealData")]
        RealData = 1,
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameTransactionDataEnumDynamic")]
        Dynamic = 2,
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameTransactionDataEnumBoth")]
        Both = 3,
    }
    public interface ISettingMandatoryClient:System.ComponentModel.INotifyPropertyChanged
    {
        bool VisibleMandatoryClient { get; set; }
        IMandatoryClient MandatoryClient { get; set; }
    }
    /// <summary>
    /// T must implement the non-generic IComparable, so elements compare through CompareTo(object).
    /// </summary>
    public interface IPriorityQueue<T> where T:IComparable
    {
        T ExtractMin();
        void Insert(T element);
        bool IsEmpty();
    }
    public interface IControlDefaultAccountingUnit
    {
        IAccountingUnit DefaultAccountingUnit { set; }
    }
}
