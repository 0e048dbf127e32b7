/*
 * Base for helpers that fill in a view model while the user edits it. StartAssisting calls Start,
 * subscribes to PropertyChanged and runs the full Complete once if the view model is editable.
 * Each later change runs the property-specific Complete and then the full one, but only while the
 * view model is editable. StopAssisting unsubscribes before it calls Stop.
 */
using System.ComponentModel;

namespace BellaZo.Connectors.Lib
{
    public abstract class Assistant<TViewModel>
        where TViewModel : ViewModel
    {
        protected abstract void Complete(TViewModel viewModel, string changedPropertyName);

        protected virtual void Start(TViewModel viewModel)
        {
        }

        protected virtual void Stop(TViewModel viewModel)
        {
        }

        public virtual void Complete(TViewModel viewModel)
        {
        }

        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var viewModel = (TViewModel) sender;
            if (viewModel.IsEditable)
            {
                Complete(viewModel, e.PropertyName);
                Complete(viewModel);
            }
        }

        public void StartAssisting(TViewModel viewModel)
        {
            Start(viewModel);
            viewModel.PropertyChanged += viewModel_PropertyChanged;
            if (viewModel.IsEditable)
            {
                Complete(viewModel);
            }
        }

        public void StopAssisting(TViewModel viewModel)
        {
            viewModel.PropertyChanged -= viewModel_PropertyChanged;
            Stop(viewModel);
        }
    }
}
