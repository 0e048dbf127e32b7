using System;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.Mapping.Management.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Management
{
    /// <summary>
    /// Opens the report management window (Berichte > Reportverwaltung): the reports, row schemas
    /// and column schemas with the pages of every mapping control plugin for the object selected.
    /// The functions that create reports, schemas, rows, links and columns hang themselves into
    /// its menu, and what they create is shown in it. Accounts dropped on a row are linked to it,
    /// links and rows dropped on a row move there.
    /// </summary>
    public sealed class PluginManagement : PluginFunctionForm<FormManagement>, IPluginMappingManagement
    {
        public PluginManagement()
        {
            // One window only: created objects are selected in the open one.
            MultipleForms = false;
            Caption = Resources.MenuCaption;
            AccessPathBase = "report/Mapping";
            AccessCaptionBase = Resources.AccessCaptionBase;
            AccessDescriptionBase = Resources.AccessDescriptionBase;
            AccessPath = "report/Mapping/Management";
            AccessCaption = Resources.AccessCaption;
            AccessDescription = Resources.AccessDescription;
            MenuPathBase = "/c_reports";
            MenuCaptionBase = Resources.MenuCaptionBase;
            MenuPath = "/c_reports/mapping-1management";
        }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        /// <summary>
        /// Hands the window the pages of every mapping control plugin.
        /// </summary>
        protected override void AddExtensions(FormManagement form)
        {
            foreach (var extension in Kernel.GetPlugins<IPluginMappingControl>().OfType<IPluginControl>().SelectMany(p => p.GetExtensions()))
            {
                form.Add(extension);
            }
        }

        protected override void Prepare(FormManagement form)
        {
            form.DemandLink += Form_DemandLink;
            form.DemandMoveLink += Form_DemandMoveLink;
            form.DemandMoveRow += Form_DemandMoveRow;
        }

        protected override void UnPrepare(FormManagement form)
        {
            form.DemandLink -= Form_DemandLink;
            form.DemandMoveLink -= Form_DemandMoveLink;
            form.DemandMoveRow -= Form_DemandMoveRow;
        }

        /// <summary>
        /// Links the account to the row; a link of the account elsewhere in the schema is removed,
        /// as the question said.
        /// </summary>
        private void Form_DemandLink(object sender, TypedEventArgs<Tuple<IAccount, IRow>> e)
        {
            var account = e.Argument.Item1;
            var row = e.Argument.Item2;
            var old = row.Schema.GetAvailableRows().SelectMany(r => r.GetAvailableLinks()).FirstOrDefault(l => l.Account == account);
            var link = new Link(row, account);
            var data = new LinkData(link, Switch.Never, null);
            link.Add(data);
            if (PluginTransactionRepeater.Clone(Resources.ActionNameLink).Start(() => SaveLink(old, link, data)))
            {
                ((FormManagement)sender).Select(link);
            }
        }

        /// <summary>
        /// A link belongs to its row for good: moving it replaces it by a link of the same account,
        /// switch and alternative row in the target row.
        /// </summary>
        private void Form_DemandMoveLink(object sender, TypedEventArgs<Tuple<ILink, IRow>> e)
        {
            var old = e.Argument.Item1;
            var link = new Link(e.Argument.Item2, old.Account);
            var data = new LinkData(link, old.Switch, old.AlternativeRow);
            link.Add(data);
            if (PluginTransactionRepeater.Clone(Resources.ActionNameMoveLink).Start(() => SaveLink(old, link, data)))
            {
                ((FormManagement)sender).Select(link);
            }
        }

        /// <summary>
        /// The row keeps all its settings and gets the target as its parent (a new version).
        /// </summary>
        private void Form_DemandMoveRow(object sender, TypedEventArgs<Tuple<IRow, IRow>> e)
        {
            var row = e.Argument.Item1;
            var data = new RowData(row, e.Argument.Item2, row.Number, row.Name, row.Description, row.Switch, row.AlternativeRow, ((ILinkedObject)row).AlternativeNumber, ((ILinkedObject)row).AlternativeName);
            if (PluginTransactionRepeater.Clone(Resources.ActionNameMoveRow).Start(() => PluginModelFacade.Save(data)))
            {
                ((FormManagement)sender).Select(row);
            }
        }

        private void SaveLink(ILink old, ILink link, ILinkData data)
        {
            if (old != null)
            {
                PluginModelFacade.Delete(old);
            }
            PluginModelFacade.Save(link);
            PluginModelFacade.Save(data);
        }
    }
}
