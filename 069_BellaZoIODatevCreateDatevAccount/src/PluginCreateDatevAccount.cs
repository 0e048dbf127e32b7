using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.CreateDatevAccount.Properties;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.CreateDatevAccount
{
    /// <summary>
    /// Creates a DATEV account of the client of the base settings in a dialog (type, number and
    /// name, the name taken from the template account) and stores it with its data; null when the
    /// user cancels or the account could not be stored.
    /// </summary>
    public sealed class PluginCreateDatevAccount : Plugin, IPluginCreateDatevAccount
    {
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        public IDatevAccount Show(IBaseSettings baseSettings, DatevAccountType accountType, IAccount template)
        {
            Condition.ArgumentIsNotNull(baseSettings, nameof(baseSettings));
            var mandatoryClient = baseSettings.BellaZoMandatoryClient;
            var viewModel = new ViewModelCreateDatevAccount(baseSettings,
                PluginModelFacade.GetAvailable<IDatevAccount>().Where(a => a.MandatoryClient == mandatoryClient).ToArray(),
                accountType, template?.Name);
            using (var form = new FormCreateDatevAccount { ViewModel = viewModel })
            {
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }
            }
            var datevAccount = new DatevAccount(mandatoryClient, viewModel.AccountNumber, viewModel.AccountType, name: viewModel.AccountName);
            var repeater = PluginTransactionRepeater.Clone(Resources.Caption);
            if (!repeater.Start(() =>
            {
                PluginModelFacade.Save<IDatevAccount>(datevAccount);
                PluginModelFacade.Save(datevAccount.Data.ToArray());
            }))
            {
                return null;
            }
            return datevAccount;
        }
    }
}
