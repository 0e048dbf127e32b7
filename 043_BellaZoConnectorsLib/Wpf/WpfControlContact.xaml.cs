namespace BellaZo.Connectors.Lib
{
    /// <summary>
    /// The WPF editor of a contact; its DataContext is a <see cref="ViewModelContact"/>.
    /// </summary>
    public partial class WpfControlContact
    {
        public WpfControlContact()
        {
            InitializeComponent();
        }
    }
}
