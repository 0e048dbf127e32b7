using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the program's user controls: a context of the objects it shows (whose context
    /// functions form its context menu), a Changed event for edits, nested update brackets and the
    /// width of its labels. Every new control is announced through ControlStandardCreated, so that
    /// plugins can equip it.
    /// </summary>
    public partial class ControlStandard : UserControl, INotifyPropertyChanged
    {
        private int _labelWidth = 100;
        private int _updateLevel;
        private bool _changedInUpdate;
        private ContextMenuStrip _menuForContext;

        public ControlStandard()
        {
            Context = new Context();
            Context.Demand += (sender, e) => OnDemand(e);
            ControlStandardCreated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised for every new control, with the control as sender.
        /// </summary>
        public static event EventHandler ControlStandardCreated;

        public event EventHandler Changed;

        /// <summary>
        /// Raised when the control asks for an object to be shown or handled elsewhere (e.g. by a
        /// context function of its context).
        /// </summary>
        public event EventHandler<TypedEventArgs<object>> Demand;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The control builds its context menu from the context functions of its context.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoCreateMenuForContext { get; set; } = true;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Context Context { get; protected set; }

        /// <summary>
        /// The category of context functions offered for the context.
        /// </summary>
        public ContextFunctionCategory ContextCategory
        {
            get { return Context.Category; }
            set { Context.Category = value; }
        }

        /// <summary>
        /// The type of the context's main object.
        /// </summary>
        [DefaultValue(null)]
        public Type ContextMain
        {
            get { return Context.Main; }
            set { Context.Main = value; }
        }

        /// <summary>
        /// The context menu shown when the context offers no functions of its own.
        /// </summary>
        [DefaultValue(null)]
        public ContextMenuStrip DefaultContextMenuStrip { get; set; }

        /// <summary>
        /// The width of the labels in front of the control's fields.
        /// </summary>
        [DefaultValue(100)]
        public virtual int LabelWidth
        {
            get { return _labelWidth; }
            set
            {
                if (_labelWidth == value)
                {
                    return;
                }
                _labelWidth = value;
                OnLabelWidthChanged();
            }
        }

        /// <summary>
        /// True between BeginUpdate and EndUpdate; Changed is not raised meanwhile, but once as the
        /// outermost update ends, if the control changed during it.
        /// </summary>
        [Browsable(false)]
        public bool Updating => _updateLevel > 0;

        public virtual void BeginUpdate()
        {
            _updateLevel++;
        }

        public virtual void EndUpdate()
        {
            Condition.IsValidOperationIf(_updateLevel > 0, "EndUpdate ohne BeginUpdate.");
            _updateLevel--;
            if (!Updating && _changedInUpdate)
            {
                _changedInUpdate = false;
                OnChanged();
            }
        }

        protected virtual void OnChanged()
        {
            if (Updating)
            {
                _changedInUpdate = true;
            }
            else
            {
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        protected virtual void OnDemand(TypedEventArgs<object> e)
        {
            Demand?.Invoke(this, e);
        }

        /// <summary>
        /// Moves the focus from the control to the next control of its form, in tab order.
        /// </summary>
        protected void SelectNextControlOnForm(Control control, bool forward)
        {
            Condition.ArgumentIsNotNull(control, nameof(control));
            var form = control.FindForm();
            (form ?? control.Parent)?.SelectNextControl(control, forward, true, true, true);
        }

        protected virtual void OnLabelWidthChanged()
        {
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A context menu given to the control shows the functions of its context.
        /// </summary>
        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            if (ContextMenuStrip != null && ContextMenuStrip != _menuForContext)
            {
                Context.ToolStrip = ContextMenuStrip;
            }
        }

        /// <summary>
        /// The shortcut of an enabled function in the control's context menu runs it while the
        /// control (or a control in it) has the focus; Mono's controls don't ask their context
        /// menu strip.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) =>
            Context.ExecuteShortcut(keyData) || base.ProcessCmdKey(ref msg, keyData);

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (AutoCreateMenuForContext && ContextMenuStrip == null)
            {
                var menu = _menuForContext = new ContextMenuStrip();
                menu.Opening += (sender, e) =>
                {
                    Context.ToolStrip = menu;
                    if (menu.Items.Count == 0 && DefaultContextMenuStrip != null)
                    {
                        e.Cancel = true;
                        DefaultContextMenuStrip.Show(Cursor.Position);
                    }
                };
                ContextMenuStrip = menu;
            }
            else if (ContextMenuStrip == null && DefaultContextMenuStrip != null)
            {
                ContextMenuStrip = DefaultContextMenuStrip;
            }
        }
    }
}
