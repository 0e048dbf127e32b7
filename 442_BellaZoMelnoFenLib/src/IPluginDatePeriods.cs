using System.Collections.Generic;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Supplies the named date periods (this month, previous year, ...) to choose from.
    /// </summary>
    public interface IPluginDatePeriods : IPlugin
    {
        IEnumerable<DatePeriod> GetDatePeriods();
    }
}
