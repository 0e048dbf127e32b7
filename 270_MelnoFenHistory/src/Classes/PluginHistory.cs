/*
 * Base for change-log plugins, which other plugins call through Handle and Search. It may guard
 * itself with an access right below the fixed "history" root. When AccessPath is set before Init,
 * Init registers the root right and then the plugin's own right with PluginAuth, subscribing to
 * its change notification. That notification is re-raised as AccessChanged. Without a path the
 * plugin is always accessible.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MelnoFen.History.Interfaces;
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;

namespace MelnoFen.History.Classes
{
    public abstract class PluginHistory : Kernel.Classes.Plugin, IPluginHistory
    {
        protected const string PATH = "history";

        private string _accessDescription;
        private string _accessName;
        private string _accessPath;

        public event EventHandler AccessChanged;

        /// <summary>
        /// Falls back to Description, then to an empty string.
        /// </summary>
        protected string AccessDescription
        {
            get
            {
                if (_accessDescription != null)
                    return _accessDescription;

                if (Description != null)
                    return Description;

                return "";
            }
            set { _accessDescription = value; }
        }

        /// <summary>
        /// Falls back to Caption, then to an empty string.
        /// </summary>
        protected string AccessName
        {
            get
            {
                if (_accessName != null)
                    return _accessName;

                if (Caption != null)
                    return Caption;

                return "";
            }
            set { _accessName = value; }
        }

        protected string AccessPath
        {
            get { return _accessPath; }
            set
            {
                // Paths must sit under the root: "history/orders" is accepted, "orders" throws.
                if (!value.StartsWith(PATH + "/"))
                    throw new ArgumentException("Pfad beginnt nicht mit " + PATH + "/");
                _accessPath = value;
            }
        }

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        /// <summary>
        /// Asks PluginAuth only when a path exists, so PluginAuth must be injected by then.
        /// </summary>
        public bool Access => _accessPath == null || PluginAuth.Access(_accessPath);

        public string Caption { get; protected set; }

        public string Description { get; protected set; }

        public Image Image { get; protected set; }

        public PluginHistory()
        {
            // Default caption is the base plugin's ToString text until a subclass sets its own.
            Caption = base.ToString();
            Description = null;
            Image = null;
        }

        /// <summary>
        /// The root right is defined before the child right registered beneath it.
        /// </summary>
        public override void Init()
        {
            if (_accessPath != null)
            {
                PluginAuth.Define(
                    PATH,
                    "Änderungsprotokoll",
                    "Gestattet es, das Änderungsprotokoll auszuführen.");

                PluginAuth.Define(
                    _accessPath,
                    AccessName,
                    AccessDescription,
                    Plugin_AccessChanged);
            }
        }

        protected virtual void OnAccessChanged()
        {
            AccessChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Plugin_AccessChanged(object sender, EventArgs e)
        {
            OnAccessChanged();
        }

        public abstract bool Handle(object related);

        public abstract List<Modification> Search(DateTime? start, DateTime? end, User user, object related);
    }
}
