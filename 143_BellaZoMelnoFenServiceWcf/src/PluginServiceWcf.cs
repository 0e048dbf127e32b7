/*
 * Runs as a WCF service plugin with one shared instance that takes concurrent calls off any
 * synchronization context, and it reports both its service contract type and the host
 * application's version.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Contract;

namespace BellaZo.MelnoFen.ServiceWcf {
    // https://docs.microsoft.com/tr-tr/dotnet/framework/wcf/concurrency-throttling
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class PluginServiceWcf : Plugin, IPluginWcfService, IPlugin, IMelnoFenServiceWcf {
        /// <summary>
        /// Gives the contract interface type rather than this class's own type.
        /// </summary>
        public Type Contract { get { return typeof(IMelnoFenServiceWcf); } }
        public string Version()
        {
            // Reads the hosting executable's product version through Windows Forms, not this
            // plugin assembly's version.
            return Application.ProductVersion;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public PluginServiceWcf() { }
    }
}
