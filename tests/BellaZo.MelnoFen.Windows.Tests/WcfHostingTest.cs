using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Windows.Forms;
using BellaZo.MelnoFen.Contract;
using BellaZo.MelnoFen.ServiceWcf;
using BellaZo.MelnoFen.WcfHosting;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Windows.Tests
{
    /// <summary>
    /// The WCF services (301 hosting 143) that the program hosts from its start. Mono opens the
    /// named pipe host but cannot accept a client on it (its NetNamedPipeBinding has no duplex
    /// session channel), so Version() is asked of the service the host serves, not through the
    /// pipe.
    /// </summary>
    [TestClass]
    public class WcfHostingTest
    {
        [TestMethod]
        public void Start_HostsTheServiceOnItsNamedPipe_WhichAnswersTheProgramsVersion()
        {
            var hosting = MicroKernel.Singleton.GetPlugin<PluginWcfHosting>();
            var hosts = (List<ServiceHost>)typeof(PluginWcfHosting).GetField("_openHosts", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hosting);

            // The hosts open on a pool thread after the start.
            Ui.WaitUntil(() => hosts.ToArray().Any(h => h.SingletonInstance is PluginServiceWcf), "Öffnen des WCF-Dienstes");
            var host = hosts.ToArray().Single(h => h.SingletonInstance is PluginServiceWcf);
            var endpoint = host.Description.Endpoints.Single();

            Assert.AreSame(MicroKernel.Singleton.GetPlugin<PluginServiceWcf>(), host.SingletonInstance);
            Assert.AreEqual(CommunicationState.Opened, host.State);
            Assert.AreEqual("net.pipe://localhost/BellaZo/IMelnoFenServiceWcf", endpoint.Address.Uri.ToString());
            Assert.AreEqual(typeof(IMelnoFenServiceWcf), endpoint.Contract.ContractType);
            Assert.AreEqual(Application.ProductVersion, ((IMelnoFenServiceWcf)host.SingletonInstance).Version());
        }
    }
}
