/*
 * Exposes each IPluginWcfService plugin found by the kernel as a WCF service on a local named
 * pipe. Start queues this work on a thread pool thread, so endpoints open after Start returns.
 * Stop closes every host recorded in _openHosts. A plugin whose host fails to open is traced and
 * skipped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.WcfHosting
{
    public sealed class PluginWcfHosting : Plugin
    {
        public override void Start()
        {
            ThreadPool.QueueUserWorkItem(e => { StartEndPoints(); });
        }

        public override void Stop()
        {
            StopEndPoints();
        }

        private void StartEndPoints()
        {
            foreach (var serviceHost in Kernel.GetPlugins<IPluginWcfService>())
            {
                try
                {
                    var baseAddress = new Uri("net.pipe://localhost/BellaZo/" + serviceHost.Contract.Name);

                    // The plugin instance itself is passed, so that one object serves every call.
                    var host = new ServiceHost(serviceHost, baseAddress);

                    host.AddServiceEndpoint(serviceHost.Contract,
                        new NetNamedPipeBinding(NetNamedPipeSecurityMode.None), baseAddress);

                    host.Faulted += host_Faulted;

                    host.Open();

                    _openHosts.Add(host);
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.ToString());
                }
            }
        }

        private void host_Faulted(object sender, EventArgs e)
        {
            Trace.WriteLine(((ServiceHost)sender).Description);
        }

        private void StopEndPoints()
        {
            try
            {
                // If one Close throws, the hosts after it in the list are not closed.
                _openHosts.ForEach(h => { h.Close(); });
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }

        private readonly List<ServiceHost> _openHosts = new List<ServiceHost>();
    }
}
