/*
 * Holds one data version of a link: its switch and an optional alternative row. The link itself is
 * required, and all three values are set only in the constructor.
 */
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.Mapping.Lib
{
    public sealed class LinkData : UserCreatedObject, ILinkData
    {
        public LinkData(ILink link, Switch @switch, IRow alternativeRow)
        {
            Condition.ArgumentIsNotNull(link, "link");

            this.Link = link;
            this.Switch = @switch;
            this.AlternativeRow = alternativeRow;
        }

        public IRow AlternativeRow { get; private set; }
        public ILink Link { get; private set; }
        public Switch Switch { get; private set; }
    }
}
