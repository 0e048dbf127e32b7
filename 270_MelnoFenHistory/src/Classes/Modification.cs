/*
 * Records one logged event: its type, the affected object, the acting user, the time and the
 * property differences.
 */
using System;
using BellaZo.MelnoFen.Lib;

namespace MelnoFen.History.Classes
{
    public class Modification
    {
        /// <summary>
        /// Falls back to 0 when the target does not implement IIdObject.
        /// </summary>
        public int IdTarget
        {
            get
            {
                if (Target is IIdObject idObject)
                    return idObject.Id;

                return 0;
            }
        }

        public DateTime DateTime { get; private set; }

        public IHistoryObject Target { get; }

        public Difference[] Differences { get; private set; }

        public ModificationTypeEnum Type { get; private set; }

        public User User { get; private set; }

        public Modification(ModificationTypeEnum type, IHistoryObject target, User user, DateTime dateTime, params Difference[] differences)
        {
            Target = target;
            Type = type;
            User = user;
            DateTime = dateTime;
            // A null array passed explicitly becomes empty, so the constructor never leaves
            // Differences null.
            Differences = differences ?? new Difference[0];
        }
    }
}
