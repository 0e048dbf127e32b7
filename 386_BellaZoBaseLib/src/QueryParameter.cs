/*
 * Base of the query parameters. It binds a query to a required mandatory client and keeps a list
 * of plugin transaction data sources to skip; an empty list means every dynamic source is
 * processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public abstract class QueryParameter : IEquatable<QueryParameter>
    {
        readonly List<IPluginTransactionDataSource> _skiped = new List<IPluginTransactionDataSource>();

        protected QueryParameter(IMandatoryClient mandatoryClient)
        {
            Condition.ArgumentIsNotNull(mandatoryClient, nameof(mandatoryClient));

            MandatoryClient = mandatoryClient;
        }

        public IEnumerable<IPluginTransactionDataSource> DynamicSourcesToSkip => _skiped;

        public IMandatoryClient MandatoryClient { get; }

        public bool ProcessAllDynamicSources => _skiped.None();

        public void ClearSkip()
        {
            _skiped.Clear();
        }

        public bool Equals(QueryParameter other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The client is compared by reference and the skip lists with SetEquals.
            return MandatoryClient == other.MandatoryClient && _skiped.SetEquals(other._skiped);
        }

        public void Skip(IPluginTransactionDataSource[] plugins)
        {
            Condition.ArgumentIsNotNull(plugins, nameof(plugins));

            // Appends without removing duplicates; only ClearSkip empties the list.
            _skiped.AddRange(plugins);
        }

        public bool Skips(IPluginTransactionDataSource plugin)
        {
            Condition.ArgumentIsNotNull(plugin, nameof(plugin));
            return _skiped.Contains(plugin);
        }
    }
}
