/*
 * Maps ZMLink objects to stored rows and back, sending the percent account and art as insert
 * parameters and rebuilding a link from columns 1 and 2.
 */
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.Finanzamt.Lib;

namespace BellaZo.Finanzamt.ModelZMLink {
    public sealed class PluginModelZMLink : PluginModelDeletable<ZMLink> {
        public PluginModelZMLink() : base() {
            Namespace = "BellaZo.Finanzamt.ZMLink";
            Config = Properties.Resources.Config;

            AutoLoad = false;
        }

        protected override object[] ObjectToInsertParams(ZMLink link) {
            return new object[] { link.PercentAccount, link.Art };
        }

        protected override ZMLink RowToObject() {
            // Reads in the same account-then-art order that ObjectToInsertParams supplies.
            return new ZMLink(Read<IMainAccount>(1), ReadEnum<ZMArt>(2));
        }
    }  
}
