using BellaZo.Base.Lib;
using BellaZo.Finanzamt.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Finanzamt.ModelZMLink
{
    /// <summary>
    /// Model of the assignments of accounts to the Kennziffern of the advance VAT return (table
    /// ustva_link), per year; no part held it.
    /// </summary>
    public sealed class PluginModelUStVALink : PluginModelDeletable<UStVALink>
    {
        public PluginModelUStVALink()
        {
            Namespace = "BellaZo.Finanzamt.UStVALink";
            Config = Properties.Resources.ConfigUStVALink;
            AutoLoad = false;
        }

        protected override object[] ObjectToInsertParams(UStVALink link)
        {
            return new object[] { link.Account, link.Kennziffer, link.Year };
        }

        protected override UStVALink RowToObject()
        {
            return new UStVALink(Read<IMainAccount>(1), ReadInt(2), ReadInt(3));
        }
    }
}
