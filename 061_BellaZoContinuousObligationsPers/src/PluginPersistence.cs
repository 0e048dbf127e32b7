/*
 * Stores continuous obligations and books their accounting circles. Each overload wraps its saves
 * in one action and hands that action to a cloned transaction repeater, so a retry reruns the
 * whole action. The repeater is cloned per call, captioned with the action's name or carrying the
 * caller's own retry question. A counter shared by all overloads counts the runs in progress.
 * Processing is true while the counter is above zero, and ProcessingChanged fires on every step up
 * and down, also when the action throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.ContinuousObligations.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.ContinuousObligations.PersistAccountingCircles
{
    /// <summary>
    /// Stores the continuous obligations: a new one with its data and template, new data of an
    /// existing one, and the rules of their templates; and books their circles up to a date,
    /// each with the link to its obligation and date. Every storing runs in a transaction of the
    /// transaction repeater, which asks before a retry; Processing is set meanwhile.
    /// </summary>
    public sealed class PluginPersistence : Plugin, IPluginPersistence
    {
        /// <summary>
        /// Counts Start calls still running. An overlapping or nested call keeps Processing true
        /// until the last one has ended.
        /// </summary>
        private int _processing;

        public event EventHandler ProcessingChanged;

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginModelTemplateAccountingCircle PluginModelTemplateAccountingCircle { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        public bool Processing => _processing > 0;

        /// <summary>
        /// Books the circles of the obligations in the options' range, and their links.
        /// </summary>
        public void Persist(List<ContinuousObligation> obligations, AccountingCirclesCreationOptions options)
        {
            Condition.ArgumentIsNotNull(obligations, nameof(obligations));
            Condition.ArgumentIsNotNull(options, nameof(options));
            // The builder creates the circles inside the retried action, so a retry rebuilds them
            // from the obligations. The bool that Start returns is dropped here.
            Start(Properties.Resources.CaptionPlural, () =>
            {
                var builder = new AccountingCircleBuilder(obligations);
                builder.Create(options);
                var circles = builder.GetAccountingCircles();
                // When no circle falls in the options' range, nothing is booked and no link is
                // saved.
                if (circles.Any())
                {
                    PluginTransactionDataFacade.Book(circles);
                    // Links are built after booking, from exactly the circles just booked.
                    PluginModelFacade.Save(builder.GetLinks(circles.ToArray()).ToArray());
                }
            });
        }

        public bool Persist(ContinuousObligation obligation, ContinuousObligationData obligationData, TemplateAccountingCircle templateAccountingCircle)
        {
            Condition.ArgumentIsNotNull(obligation, nameof(obligation));
            Condition.ArgumentIsNotNull(obligationData, nameof(obligationData));
            return Start(Lib.Properties.Resources.CaptionContinuousObligation, () =>
            {
                // The obligation is saved first, then the optional template, then the data, all
                // within the same retried action.
                PluginModelFacade.Save(obligation);
                if (templateAccountingCircle != null)
                {
                    PluginModelTemplateAccountingCircle.Save(templateAccountingCircle);
                }
                PluginModelFacade.Save(obligationData);
            });
        }

        public bool Persist(ContinuousObligationData obligationData, TemplateAccountingCircle templateAccountingCircle = null)
        {
            Condition.ArgumentIsNotNull(obligationData, nameof(obligationData));
            return Start(Lib.Properties.Resources.CaptionContinuousObligation, () =>
            {
                // With a null template only the data is saved.
                if (templateAccountingCircle != null)
                {
                    PluginModelTemplateAccountingCircle.Save(templateAccountingCircle);
                }
                PluginModelFacade.Save(obligationData);
            });
        }

        public bool Persist(IEnumerable<IIdObject> openItemsReleatedData)
        {
            Condition.ArgumentIsNotNull(openItemsReleatedData, nameof(openItemsReleatedData));
            // The items are copied into an array before the transaction starts, so the sequence is
            // read once and a retry saves the same objects.
            var objects = openItemsReleatedData.Cast<object>().ToArray();
            return Start(Lib.Properties.Resources.CaptionContinuousObligation, () => PluginModelFacade.Save(objects));
        }

        public bool Persist(IEnumerable<ContinuousObligationData> obligationDatas, string questionRetryCaption, string questionRetryText)
        {
            Condition.ArgumentIsNotNull(obligationDatas, nameof(obligationDatas));
            var datas = obligationDatas.ToArray();
            // An empty list returns true at once: no transaction runs and ProcessingChanged is not
            // raised.
            if (datas.Length == 0)
            {
                return true;
            }
            // Here the repeater carries the caller's own retry question rather than a caption
            // naming an action.
            return Start(PluginTransactionRepeater.Clone(questionRetryText, questionRetryCaption), () => PluginModelFacade.Save(datas));
        }

        /// <summary>
        /// Every call gets its own repeater clone, captioned with the action name, and returns that
        /// repeater's result.
        /// </summary>
        private bool Start(string actionName, Action action) => Start(PluginTransactionRepeater.Clone(actionName), action);

        private bool Start(IPluginTransactionRepeater repeater, Action action)
        {
            // The counter goes up before the repeater starts and down again in finally, so an
            // action that throws still ends Processing.
            SetProcessing(+1);
            try
            {
                return repeater.Start(action);
            }
            finally
            {
                SetProcessing(-1);
            }
        }

        private void SetProcessing(int step)
        {
            _processing += step;
            ProcessingChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
