// Stand-in for Skype4COM's CallCollection (the active calls).
using System.Collections.Generic;

namespace SKYPE4COMLib
{
    /// <summary>
    /// A fixed, 0-based list of calls: Skype.ActiveCalls builds a new one on each read.
    /// </summary>
    public class CallCollection
    {
        private readonly List<Call> _calls;

        internal CallCollection(List<Call> calls)
        {
            _calls = calls;
        }

        public int Count => _calls.Count;

        public Call this[int index] => _calls[index];
    }
}
