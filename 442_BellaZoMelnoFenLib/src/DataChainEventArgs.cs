using System;
using System.Collections;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// What passes a link of a data chain: one object (Obj) or several (Enumerable, which also
    /// holds the one object).
    /// </summary>
    public class DataChainEventArgs : EventArgs
    {
        public DataChainEventArgs(object obj)
        {
            Obj = obj;
            Enumerable = new[] { obj };
        }

        public DataChainEventArgs(IEnumerable objects)
        {
            Enumerable = objects;
        }

        public IEnumerable Enumerable { get; }

        public object Obj { get; }
    }
}
