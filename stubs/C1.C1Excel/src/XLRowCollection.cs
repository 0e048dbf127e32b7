// Stand-in for ComponentOne C1Excel's row collection, written for this project from its callers
// (385 tabular imports): how many rows a sheet has.
namespace C1.C1Excel
{
    public class XLRowCollection
    {
        internal XLRowCollection()
        {
        }

        public int Count { get; private set; }

        internal void Extend(int count)
        {
            if (count > Count)
            {
                Count = count;
            }
        }
    }
}
