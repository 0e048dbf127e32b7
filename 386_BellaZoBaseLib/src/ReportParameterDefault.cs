using System;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// The base of every report's parameters.
    /// </summary>
    public class ReportParameterBase
    {
    }

    /// <summary>
    /// The parameters every report over booking data has: client, assessment, period and
    /// transaction data.
    /// </summary>
    public class ReportParameterDefault : ReportParameterBase
    {
        public IMandatoryClient MandatoryClient { get; set; }

        public Assessment Assessment { get; set; }

        public DateTime Begin { get; set; }

        public DateTime End { get; set; }

        public TransactionDataEnum TransactionData { get; set; }
    }
}
