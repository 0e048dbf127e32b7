using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace MelnoFen.Source.Controls
{
    /// <summary>
    /// A source of a window: a control that chooses objects (its result, with a text describing
    /// the choice as details) for the window's list. Its context holds what is chosen, for the
    /// context functions.
    /// </summary>
    public class ControlSource : ControlStandard
    {
        private object[] _result = new object[0];

        public ControlSource()
        {
        }

        public event EventHandler DetailsChanged;

        public event EventHandler ResultChanged;

        public string Details { get; private set; } = string.Empty;

        public IEnumerable<object> Result => _result.ToList();

        protected void SetDetails(string details)
        {
            Details = details ?? string.Empty;
            DetailsChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void SetResult(IEnumerable result)
        {
            Condition.ArgumentIsNotNull(result, nameof(result));
            _result = result.Cast<object>().ToArray();
            ResultChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
