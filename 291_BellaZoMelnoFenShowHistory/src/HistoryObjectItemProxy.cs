/*
 * Pairs a history object with a caption; ToString gives the caption, while equality and hashing
 * follow the wrapped object.
 */
using System;
using System.Windows.Forms;

using MelnoFen.Kernel;
using MelnoFen.History;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.ShowHistory
{
    class HistoryObjectItemProxy
    {
        internal HistoryObjectItemProxy(string caption, IHistoryObject value)
        {
            this.Caption = caption;
            this.Value = value;
        }

        internal string Caption { get; }
        internal IHistoryObject Value { get; }

        /// <summary>
        /// Another proxy is compared by its value; any other argument, null included, goes to
        /// Value.Equals as is.
        /// </summary>
        public override bool Equals(object obj) => this.Value.Equals((obj as HistoryObjectItemProxy)?.Value ?? obj);
        public override int GetHashCode() => this.Value.GetHashCode();
        public override string ToString() => this.Caption;
    }
}
