/*
 * Gives plugins a base with empty Init, Start and Stop, a kernel reference that can be assigned
 * once, and helpers for settings upgrades and cloning. Clone builds a fresh instance of the
 * runtime type, gives it the same kernel and copies the requirement properties, so the copy shares
 * the original's required plugins.
 */
namespace MelnoFen.Kernel.Classes
{
    using System;
    using System.Linq;
    using MelnoFen.Kernel.Classes;

    using KernelAttributes = MelnoFen.Kernel.Attributes;
    using KernelInterfaces = MelnoFen.Kernel.Interfaces;

    public abstract class Plugin : KernelInterfaces.IPlugin
    {
        #region Constructors

        protected Plugin()
        {
        }
        #endregion Constructors

        #region Fields
        private const string _DEFAULT_SETTING_ITEM_NAME_UPGRADE = "UpgradeRequired";
        private MicroKernel _kernel;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Anyone may set this, but only subclasses can read it. A second non-null assignment
        /// throws, even with the same kernel.
        /// </summary>
        public MicroKernel Kernel
        {
            protected get
            {
                return this._kernel;
            }
            set
            {
                if (this._kernel != null)
                {
                    throw new ArgumentException("Der Kernel ist bereits gesetzt.");
                }
                this._kernel = value;
            }
        }
        #endregion Properties
        #region Methods

        /// <summary>
        /// Upgrades only when the setting named by item ("UpgradeRequired" by default) is a bool
        /// set to true. It then copies previous-version values, clears the flag and saves.
        /// </summary>
        protected void UpgradeSettingsIfRequested(System.Configuration.ApplicationSettingsBase settings, string item = null)
        {
            item = item ?? _DEFAULT_SETTING_ITEM_NAME_UPGRADE;

            // Versuche die Settings nur dann upzugraden, wenn das Setting überhapt existiert
            // Wenn nicht, wird der Fehler ignoriert
            try
            {
                if ((bool)settings[item])
                {
                    settings.Upgrade();
                    settings[item] = false;

                    settings.Save();
                }
            }
            catch (Exception) { }
        }

        public virtual void Init()
        {
        }

        public virtual void Start()
        {
        }

        public virtual void Stop()
        {
        }

        /// <summary>
        /// Throws ArgumentException unless TPlugin is the runtime type or one of its bases or
        /// interfaces. The clone is not added to the kernel's list and its Init is not called.
        /// </summary>
        protected virtual TPlugin Clone<TPlugin>()
            where TPlugin : class, KernelInterfaces.IPlugin
        {
            if (typeof(TPlugin).IsAssignableFrom(this.GetType()) == false)
            {
                throw new ArgumentException("TPlugin");
            }

            var clone = (TPlugin)(this.GetType().GetConstructor(new Type[] { }).Invoke(null));
            clone.Kernel = this.Kernel;

            this.CloneRequirements(clone);

            return clone;
        }

        /// <summary>
        /// Copies every readable and settable [Requirement] property, whatever its type, from this
        /// instance to clone.
        /// </summary>
        protected void CloneRequirements(KernelInterfaces.IPlugin clone)
        {
            foreach (var pi in this.GetType().GetProperties().Where(pi => System.Attribute.IsDefined(pi, typeof(KernelAttributes.RequirementAttribute))
                                                                     && (pi.GetGetMethod() != null)
                                                                     && (pi.GetSetMethod() != null)))
            {
                pi.SetValue(clone, pi.GetValue(this, null), null);
            }
        }
        #endregion Methods
    }
}
