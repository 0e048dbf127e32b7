using System.ComponentModel;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The window reports changes of its settings (period, client, view) by property name, so
    /// that the setting plugins and tool strips follow them.
    /// </summary>
    public partial class FormStandard : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
