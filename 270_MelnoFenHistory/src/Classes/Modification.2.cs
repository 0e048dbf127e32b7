/*
 * Holds one recorded change: when it happened, who made it, its type, the changed object and its
 * differences, plus a target identifier that is either set directly or taken from the target.
 */
using MelnoFen.History.Interfaces;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace MelnoFen.History.Classes
{
    public class Modification
    {
        public DateTime DateTime { get; set; }

        public string IdTarget
        {
            get
            {
                // The explicitly set identifier wins; only when it is null is Target asked, so
                // Target must then be set. Assigning null restores that fallback.
                return IdTargetTranslation ??
                       Target.GetId();
            }

            set { IdTargetTranslation = value; }
        }

        public string IdTargetTranslation { get; set; }
        public IHistoryObject Target { get; set; }
        public string User { get; set; }
        public ModificationTypeEnum Type { get; set; }
        public List<Difference> Differences { get; set; }
    }
}
