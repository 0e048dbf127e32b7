using BellaZo.Base.Lib;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// An open item (with its balance) whose direct debit lacks its mandate, as the object of the
    /// context function that completes it.
    /// </summary>
    public sealed class MandateCompletionSupporter
    {
        public MandateCompletionSupporter(IOpenItemAccount openItem, SimpleBalance balance)
        {
            OpenItem = openItem;
            Balance = balance;
        }

        public SimpleBalance Balance { get; }

        public IOpenItemAccount OpenItem { get; }
    }
}
