using System.ComponentModel;

namespace BellaZo.Base.ReportsLib
{
    /// <summary>
    /// A view whose open items are chosen by an <see cref="OpenItemView"/>; raises PropertyChanged
    /// for CurrentView.
    /// </summary>
    public interface ISettingOpenItemView : INotifyPropertyChanged
    {
        OpenItemView CurrentView { get; set; }
    }
}
