/*
 * Declares three plugin contracts for continuous obligations: a management plugin that shows a
 * single obligation or a tag, a report plugin that shows one obligation, and a persistence plugin.
 * The persistence plugin exposes a Processing flag with a change event, and offers overloads that
 * save batches of obligations, single obligations with their data and template circle, or other id
 * objects.
 */
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;


namespace BellaZo.ContinuousObligations.Lib
{

    public interface IPluginManagement : IPluginFunctionExtensible, IPlugin
    {
        void Show(ContinuousObligation obligation);

        void Show(TagWrapper wrapper);
    }

    public interface IPluginPersistence : IPlugin 
    {
        bool Processing { get; }

        event EventHandler ProcessingChanged;

        void Persist(List<ContinuousObligation> obligations, AccountingCirclesCreationOptions options);

        bool Persist(
            ContinuousObligation obligation,
            ContinuousObligationData obligationData,
            TemplateAccountingCircle templateAccountingCircle);

        /// <summary>
        /// The template accounting circle is optional here and is null when the caller omits it.
        /// </summary>
        bool Persist(
            ContinuousObligationData obligationData,
            TemplateAccountingCircle templateAccountingCircle = null);

        bool Persist(IEnumerable<IIdObject> openItemsReleatedData);

        bool Persist(IEnumerable<ContinuousObligationData> obligationDatas, string questionRetryCaption, string questionRetryText);
    }

    public interface IPluginReportContinuousObligation : IPlugin
    {
        void Show(ContinuousObligation continuousObligation);
    }
}
