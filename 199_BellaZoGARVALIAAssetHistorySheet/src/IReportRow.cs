/*
 * Describes one node of a report row tree: it wraps a base row, holds balances keyed by integer,
 * links to its parent and children, and exposes its assigned accounts.
 */
using BellaZo.Base.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;

namespace BellaZo.GARVALIA.AssetHistorySheet
{
    public interface IReportRow : INumberNameDescriptionObject
    {
        IRow BaseRow { get;  }
        Dictionary<int, decimal> Balances { get; }
        IReportRow ParentRow { get; }

        void Add(IReportRow child);
        IEnumerable<IReportRow> GetChildRows();
        bool HasChild { get;  }
        bool HasRowAccount { get;  }
        bool IsRootRow { get; }
        IEnumerable<IAccount> RowAccounts { get; }
    }
}
