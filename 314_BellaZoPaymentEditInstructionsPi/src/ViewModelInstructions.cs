using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.EditInstructionsPipe
{
    /// <summary>
    ///     Represents a view model for multiple open items that can be checked for payment.
    /// </summary>
    public sealed class ViewModelInstructions : TemplateModel
    {
        #region Fields

        private readonly ObservableCollection<ViewModelInstruction> _instructions =
            new ObservableCollection<ViewModelInstruction>();

        /// <summary>
        /// Updated from the Allocated flags of the items, not from their own CanAccept.
        /// </summary>
        private bool _canAccept;

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="ViewModelInstructions" /> class.
        /// </summary>
        public ViewModelInstructions()
        {
            // Subscribes to its own collection so that items added later are wired up and
            // CanAccept is recomputed whenever the list changes.
            _instructions.CollectionChanged += _instructions_CollectionChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets a value indicating whether the view model can be accepted in order to create a payment transaction.
        /// </summary>
        public bool CanAccept
        {
            get { return _canAccept; }
            set
            {
                if (_canAccept != value)
                {
                    _canAccept = value;
                    OnPropertyChanged(nameof(CanAccept));
                }
            }
        }

        /// <summary>
        ///     Gets the view models for open items to check for payment.
        /// </summary>
        public ObservableCollection<ViewModelInstruction> Instructions
        {
            get { return _instructions; }
        }

        #endregion

        #region Methods

        // Update CanAccept
        private void UpdateCanAccept()
        {
            // True as soon as at least one item is allocated; an empty list always gives false.
            CanAccept = _instructions.Any(i => i.Allocated);
        }

        #endregion

        #region Handlers

        // Collection Changed
        private void _instructions_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Old Items
            if (e.OldItems != null)
            {
                // Unhooks removed items so they no longer trigger updates and are not kept alive
                // by this handler.
                foreach (var i in e.OldItems.Cast<ViewModelInstruction>())
                {
                    // ReSharper disable once DelegateSubtraction
                    i.PropertyChanged -= vm_PropertyChanged;

                }

            }

            // New Items
            if (e.NewItems != null)
            {
                foreach (var vm in e.NewItems.Cast<ViewModelInstruction>())
                {
                    vm.PropertyChanged += vm_PropertyChanged;

                }

            }

            // Runs after every change, including a removal, so CanAccept drops to false once no
            // allocated item remains.
            UpdateCanAccept();
        }

        // Property Changed
        private void vm_PropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Any property change of an item triggers a full recheck, not only a change of
            // Allocated.
            UpdateCanAccept();
        }
        #endregion
    }
}
