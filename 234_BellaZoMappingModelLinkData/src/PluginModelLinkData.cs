/*
 * Converts stored rows to ILinkData objects and back, and registers each selected or inserted item
 * in the collection of its link.
 */
using BellaZo.Mapping.Lib;
using BellaZo.Mapping.ModelLinkData.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.ModelLinkData
{
    public sealed class PluginModelLinkData : PluginModel<ILinkData>
    {
        public PluginModelLinkData()
        {
            Config = Resources.Config;
            AutoLoad = false;
        }

        protected override void AfterSelect(ILinkData linkData)
        {
            linkData.Link.Add(linkData);
        }

        protected override void AfterInsert(ILinkData linkData)
        {
            // Skips the add when the item is already in its link's collection, so a repeated
            // insert adds no duplicate.
            if (!linkData.Link.Contains(linkData)) linkData.Link.Add(linkData);
        }

        protected override object[] ObjectToInsertParams(ILinkData linkData)
        {
            // The order link, switch, alternative row matches the columns read back in
            // RowToObject.
            return new object[] {
                                      linkData.Link,
                                      linkData.Switch,
                                      linkData.AlternativeRow
                                  };
        }

        protected override ILinkData RowToObject()
        {
            // Reads columns 1 to 3; column 0 is left unread here.
            return new LinkData(
                                Read<ILink>(1),
                                ReadEnum<Switch>(2),
                                Read<IRow>(3)
                                );
        }
    }
}
