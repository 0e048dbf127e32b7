/*
 * On each user login, checks the create-mandatory-client access right, loads mandatory clients
 * through the model facade, and starts the assistant supporter when none are available. The
 * handler is attached only in Init, so logins raised before Init runs are not handled.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;

using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.Base.AssistentCreateMandatoryClient
{
    public sealed class PluginAssistentCreateMandatoryClient : Plugin
    {
        [Requirement] public IPluginAssistentSupporter PluginAssistentSupporter { get; set; }
        [Requirement] public IPluginAuth PluginAuth { get; set; }
        [Requirement] public BellaZo.MelnoFen.Lib.IPluginFunctionLogin PluginFunctionLogin { get; set; }
        [Requirement] public IPluginModelFacade PluginModelFacade { get; set; }

        public override void Init()
        {
            // The check then runs on every UserLoggedIn event, not just the first one.
            this.PluginFunctionLogin.UserLoggedIn += this.PluginFunctionLogin_UserLoggedIn;
        }

        void PluginFunctionLogin_UserLoggedIn(object sender, EventArgs e)
        {
            // Users without this access right return here, so nothing is loaded for them.
            if (!this.PluginAuth.Access("accounting/management/create_mandatory_client")) return;
            {
                this.PluginModelFacade.Load<IMandatoryClient>();
                if (this.PluginModelFacade.GetAvailable<IMandatoryClient>().None<IMandatoryClient>())
                {
                    this.PluginAssistentSupporter.Support();
                }
            }
        }
    }
}
