/*
 * Mirrors an ISettingQuantified object's quantified flags. Values are stored through
 * TemplateModel's Get and Set, keyed by property expressions, and the follow-up steps run only
 * when Set returns true. ShowQuantified is forwarded to the control. CanShowQuantified is only
 * copied from it. A change in the control's CanShowQuantified first resets ShowQuantified to
 * false, then takes the new ability flag.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public sealed class ViewModelToolStripQuantified : TemplateModel
    {
        /// <summary>
        /// Never written to Control; it only reflects the control's value.
        /// </summary>
        public bool CanShowQuantified
        {
            get { return Get(() => CanShowQuantified); }
            set { Set(value, () => CanShowQuantified); }
        }

        public ISettingQuantified Control
        {
            get { return Get(() => Control); }
            set
            {
                // The old control is read before Set replaces it; afterwards there would be no way
                // to detach its handler.
                var oldControl = Control;
                if (Set(value, () => Control))
                {
                    if (oldControl != null)
                    {
                        oldControl.PropertyChanged -= Control_PropertyChanged;
                    }
                    if (Control != null)
                    {
                        // Both values are copied before subscribing, so changes that happen during
                        // the copy are not received as events.
                        ShowQuantified = Control.ShowQuantified;
                        CanShowQuantified = Control.CanShowQuantified;
                        Control.PropertyChanged += Control_PropertyChanged;
                    }
                }
            }
        }

        private void Control_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ShowQuantified":
                    ShowQuantified = Control.ShowQuantified;
                    break;
                case "CanShowQuantified":
                    // Clearing ShowQuantified first also writes false to the control through the
                    // setter, whenever Set accepts the change.
                    ShowQuantified = false;
                    CanShowQuantified = Control.CanShowQuantified;
                    break;
            }
        }

        public bool ShowQuantified
        {
            get { return Get(() => ShowQuantified); }
            set
            {
                if (Set(value, () => ShowQuantified))
                {
                    if (Control != null)
                    {
                        // Forwards the new value without comparing it to the control's current
                        // one.
                        Control.ShowQuantified = value;
                    }
                }
            }
        }
    }
}
