using System;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Payroll.EditRules.Properties;
using BellaZo.Payroll.Lib;
using BellaZo.Payroll.Model;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.EditRules
{
    /// <summary>
    /// The payroll page of the settings (System > Einstellungen): the account system that the
    /// payroll books to, stored as a new AccountSystemDefinition (whose checks refuse a wrong
    /// choice with their message), and the wage elements with their wage codes, among which the
    /// rules and the wage imports choose.
    /// </summary>
    public sealed class PluginEditAccountSystem : TemplatePluginControlEditable<ControlAccountSystem>, IPluginControlExtensionPreference
    {
        public PluginEditAccountSystem()
        {
            Caption = Resources.CaptionConfig;
        }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginPayrollAccountSystem PluginPayrollAccountSystem { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        /// <summary>
        /// Shows the definition in force with its client (the only client while none is in force)
        /// and the wage elements.
        /// </summary>
        public override void Reset()
        {
            var clients = PluginModelFacade.GetAvailable<IMandatoryClient>().ToList();
            BaseControl.BeginUpdate();
            BaseControl.MandatoryClients = clients;
            BaseControl.MandatoryClient = PluginPayrollAccountSystem.AccountTypeWageExpenses?.MandatoryClient ?? (clients.Count == 1 ? clients[0] : null);
            BaseControl.Choice = Stored();
            BaseControl.Elements = PluginModelFacade.GetAvailable<WageElement>();
            BaseControl.Message = string.Empty;
            BaseControl.EndUpdate();
        }

        protected override void DefineAccess()
        {
            DefineAccess("Payroll", Resources.AccessCaptionBase, Resources.AccessDescriptionBase);
            DefineAccess("Payroll/Config", Resources.AccessCaptionConfig, Resources.AccesssDescriptionConfig);
        }

        protected override bool IsModified()
        {
            return IsDefinitionModified() || BaseControl.ElementRows.Any(IsChanged);
        }

        /// <summary>
        /// A changed definition passes the checks; each element has a name.
        /// </summary>
        protected override bool IsSavable()
        {
            return (!IsDefinitionModified() || CreateDefinition(out _) != null) && BaseControl.ElementRows.All(r => r.Name.Length > 0);
        }

        protected override void Prepare()
        {
            BaseControl.Changed += BaseControl_Changed;
            Reset();
        }

        protected override void Save()
        {
            var definition = IsDefinitionModified() ? CreateDefinition(out _) : null;
            var rows = BaseControl.ElementRows.Where(IsChanged).ToList();
            PluginTransactionRepeater.Clone(Resources.ActionNameSave).Start(() =>
            {
                if (definition != null)
                {
                    PluginModelFacade.Save(definition);
                }
                foreach (var row in rows)
                {
                    SaveElement(row.Element, row.Name, row.Codes);
                }
            });
        }

        protected override void UnPrepare()
        {
            BaseControl.Changed -= BaseControl_Changed;
        }

        protected override void UpdateAccess()
        {
            BaseControl.Enabled = Access("Payroll/Config");
            OnChanged();
        }

        private void BaseControl_Changed(object sender, EventArgs e)
        {
            CreateDefinition(out var message);
            BaseControl.Message = message;
            OnChanged();
        }

        /// <summary>
        /// The definition of the chosen account types and accounts; null while one is missing or
        /// when its checks refuse the choice (message).
        /// </summary>
        private AccountSystemDefinition CreateDefinition(out string message)
        {
            message = string.Empty;
            var choice = BaseControl.Choice;
            if (choice.Contains(null))
            {
                return null;
            }
            try
            {
                return new AccountSystemDefinition(
                    (IMainAccountType)choice[0], (IMainAccountType)choice[1],
                    (IInternalAccountType)choice[2], (IInternalAccountType)choice[3], (IInternalAccountType)choice[4], (IInternalAccountType)choice[5],
                    (IMainAccount)choice[6], (IMainAccount)choice[7], (IMainAccount)choice[8]);
            }
            catch (ApplicationException ex)
            {
                message = ex.Message;
                return null;
            }
        }

        private static bool IsChanged((WageElement Element, string Name, string[] Codes) row)
        {
            return row.Element == null || row.Element.Name != row.Name || !ControlAccountSystem.WageCodes(row.Element).SequenceEqual(row.Codes);
        }

        private bool IsDefinitionModified()
        {
            return !BaseControl.Choice.SequenceEqual(Stored());
        }

        /// <summary>
        /// Saves a new element, its name as a new data version, its new wage codes and deletes
        /// the links of the codes removed.
        /// </summary>
        private void SaveElement(WageElement element, string name, string[] codes)
        {
            if (element == null)
            {
                element = new WageElement();
                PluginModelFacade.Save(element);
            }
            if (element.Name != name)
            {
                PluginModelFacade.Save(new WageElementData(element, name));
            }
            var links = element.GetAvailableWageCodeLinks().ToList();
            var removed = links.Where(l => !codes.Contains(l.WageCode)).ToArray();
            if (removed.Any())
            {
                PluginModelFacade.Delete(removed);
            }
            var added = codes.Except(links.Select(l => l.WageCode)).Select(code => new WageCodeWageElementLink(element, code)).ToArray();
            if (added.Any())
            {
                PluginModelFacade.Save(added);
            }
        }

        /// <summary>
        /// The account types and accounts of the definition in force, in the order of its
        /// constructor.
        /// </summary>
        private INumberNameDescriptionObject[] Stored()
        {
            var system = PluginPayrollAccountSystem;
            return new INumberNameDescriptionObject[]
            {
                system.AccountTypeWageExpenses, system.AccountTypeWageLiabilities,
                system.AccountTypeEmployees, system.AccountTypePersonnelGroups, system.AccountTypeBillings, system.AccountTypeCausations,
                system.AccountWageClearing, system.AccountImputedResult, system.AccountOvertimeClearing
            };
        }
    }
}
