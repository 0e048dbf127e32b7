using System.ComponentModel;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The dialog reports changes of its settings (the client, for example) by property name, so
    /// that the setting plugins follow them.
    /// </summary>
    public partial class FormDialog : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
