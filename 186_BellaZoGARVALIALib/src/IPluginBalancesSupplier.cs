using System;
using System.Collections.Generic;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using IAccount = BellaZo.Base.Lib.IAccount;

namespace BellaZo.GARVALIA.Lib
{
	/// <summary>
	/// Plugin zur Lieferung externer Daten zu Kapitalwerten für den Bestandsnachweis.
	/// </summary>
    public interface IPluginBalancesSupplier : IPlugin
    {
        /// <summary>
        /// Balances of one item under the schema over its whole range.
        /// </summary>
        IEnumerable<FullBalance> GetFullBalances(IAssessmentItemBase assessmentItemBase, Assessment assessment);

        /// <summary>
        /// Balances of one item limited to the period from begin to end.
        /// </summary>
        IEnumerable<FullBalance> GetFullBalances(IAssessmentItemBase assessmentItemBase, Assessment assessment,
            DateTime begin, DateTime end);

        /// <summary>
        /// Balances of all accounts in a proceeding for the period, grouped by account in a
        /// dictionary.
        /// </summary>
        Dictionary<IAccount, FullBalance[]> GetFullBalances(IProceeding proceeding, Assessment assessment,
            DateTime begin, DateTime end);

        /// <summary>
        /// Determines the last value-change date for one item, stores it and returns it.
        /// </summary>
        DateTime SetChangeInValueLastDate(IAssessmentItem assessmentItem, Assessment assessment);

        /// <summary>
        /// Setzt die Wertänderungsbasis. Diese Funktion bedarf der Funktion, das Bestandsnachweis- und Wertänderungsinformationen.
        /// Verwenden müssen datenbankoptimiert angelegt sein.
        /// </summary>
        /// <param name="assessmentItems">Die Bestandsnachweis-Objekte, an denen Wertänderungsinformationen gesetzt werden sollen.</param>
        /// <param name="assessment">Schema</param>
        void SetChangeInValueLastDate(IAssessmentItem[] assessmentItems, Assessment assessment);

    }
}
