/*
 * Holds one proceeding's data: a required proceeding reference and, for each of three optional
 * containers, a flag and a name. Everything is set once in the constructor. A container's name is
 * kept only when its flag is true.
 */
using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.GARVALIA.Lib
{
    public class ProceedingData : NumberNameDescriptionData, IProceedingData
    {
        /// <summary>
        /// Passes number, name and description to the base with two fixed true arguments, then
        /// rejects a null proceeding before any property is set.
        /// </summary>
        public ProceedingData(
            IProceeding proceeding,
            string number,
            string name,
            string description,
            bool hasContainerPreliminary,
            string nameContainerPreliminary,
            bool hasContainerBreakCondition,
            string nameContainerBreakCondition,
            bool hasContainerParallelClosing,
            string nameContainerParallelClosing) : base(number, name, description, true, true)
        {
            if (proceeding == null)
            {
                throw new System.ArgumentNullException(nameof(proceeding));
            }
            Proceeding = proceeding;
            HasContainerPreliminary = hasContainerPreliminary;
            // A false flag discards the supplied name, so a disabled container reports an empty
            // name; for example, false with "Prep" stores string.Empty.
            NameContainerPreliminary = HasContainerPreliminary ? nameContainerPreliminary : string.Empty;
            HasContainerBreakCondition = hasContainerBreakCondition;
            NameContainerBreakCondition = HasContainerBreakCondition ? nameContainerBreakCondition : string.Empty;
            HasContainerParallelClosing = hasContainerParallelClosing;
            NameContainerParallelClosing = HasContainerParallelClosing ? nameContainerParallelClosing : string.Empty;
        }

        public bool HasContainerBreakCondition { get; private set; }
        public bool HasContainerParallelClosing { get; private set; }
        public bool HasContainerPreliminary { get; private set; }
        public string NameContainerBreakCondition { get; private set; }
        public string NameContainerParallelClosing { get; private set; }
        public string NameContainerPreliminary { get; private set; }

        public IProceeding Proceeding { get; private set; }
    }
}
