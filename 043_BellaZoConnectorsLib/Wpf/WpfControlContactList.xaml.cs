namespace BellaZo.Connectors.Lib
{
    /// <summary>
    /// The WPF list of contacts to choose from; its DataContext is a view model with Filter,
    /// CollectionView (ViewModelFilter) and Selected.
    /// </summary>
    public partial class WpfControlContactList
    {
        public WpfControlContactList()
        {
            InitializeComponent();
        }
    }
}
