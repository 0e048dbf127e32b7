using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using BellaZo.MelnoFen.Contract;
using BellaZo.MelnoFen.ServiceWcf;
using BellaZo.MelnoFen.WcfHosting;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Windows.Tests
{
    /// <summary>
    /// The WCF services (301 hosting 143). Mono opens the named pipe host but cannot accept a
    /// client on it (its NetNamedPipeBinding has no duplex session channel), so Version() is asked
    /// of the service the host serves, not through the pipe.
    /// </summary>
    [TestClass]
    public class WcfHostingTest
    {
        [TestMethod]
        public void Start_HostsTheServiceOnItsNamedPipe_WhichAnswersTheProgramsVersion()
        {
            var service = new PluginServiceWcf();
            var hosting = new PluginWcfHosting();
            Kernel.With(service, hosting);
            var hosts = (List<ServiceHost>)typeof(PluginWcfHosting).GetField("_openHosts", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hosting);

            hosting.Start();
            try
            {
                var until = DateTime.Now.AddSeconds(20);
                while (hosts.Count == 0 && DateTime.Now < until)
                {
                    Thread.Sleep(50);
                }

                var host = hosts.Single();
                var endpoint = host.Description.Endpoints.Single();
                Assert.AreEqual(CommunicationState.Opened, host.State);
                Assert.AreEqual("net.pipe://localhost/BellaZo/IMelnoFenServiceWcf", endpoint.Address.Uri.ToString());
                Assert.AreEqual(typeof(IMelnoFenServiceWcf), endpoint.Contract.ContractType);
                Assert.AreEqual(Application.ProductVersion, ((IMelnoFenServiceWcf)host.SingletonInstance).Version());
            }
            finally
            {
                hosting.Stop();
            }
        }
    }
}
