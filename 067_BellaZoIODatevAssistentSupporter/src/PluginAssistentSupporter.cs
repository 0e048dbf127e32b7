/*
 * Links the assistant's account rows to DATEV persistence. ProcessTemplate hands the rows, the
 * base result and the defaults to a new TemplateProcessor and returns what it builds. Save later
 * takes that result back and stores its accounts, then the accounts' data, then the mappings,
 * through PluginModelFacade.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Base.Lib.Classes;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.AssistentSupporter
{
    public class PluginAssistentSupporter : Plugin
        , IPluginAssistentSolutionSupporter
    {

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }
        
        public ITemplateProcessorSolutionResult ProcessTemplate(
            IEnumerable<AssistentAccountInformationRow> accountInformations
            , AssistentTemplateProcessorResult templateProcessorBaseResult
            , AssistentDefaults defaults
            )
        {
            // A new processor is created for each call, so separate calls never share state;
            // ToList turns the rows into a list once before the processor filters and sorts them.
            var templateProcessor = new TemplateProcessor(templateProcessorBaseResult, defaults);

            return templateProcessor.ProcessTemplate(accountInformations.ToList());
        }

        public bool Save(ITemplateProcessorSolutionResult solutionResult)
        {
            Condition.ArgumentIsNotNull(solutionResult, "templateProcessorSolutionResult");
            // Only the concrete TemplateProcessor result has the account, data and mapping
            // getters, so the cast below depends on this check.
            Condition.ArgumentIsType<TemplateProcessorSolutionResult>(solutionResult, "templateProcessorSolutionResult");
            var templateProcessorSolutionResult = (TemplateProcessorSolutionResult)solutionResult;

            try
            {
                // Each collection is saved only when it is non-empty, and accounts are saved
                // before their data and before the mappings that point at them.
                if (templateProcessorSolutionResult.GetDatevAccounts().Any())
                {
                    PluginModelFacade.Save(templateProcessorSolutionResult.GetDatevAccounts().ToArray());
                }

                if (templateProcessorSolutionResult.GetDatevAccountDatas().Any())
                {
                    PluginModelFacade.Save(templateProcessorSolutionResult.GetDatevAccountDatas().ToArray());
                }

                if (templateProcessorSolutionResult.GetAccountMappings().Any())
                {
                    PluginModelFacade.Save(templateProcessorSolutionResult.GetAccountMappings().ToArray());
                }
            }
            catch (Exception exception)
            {
                // Any exception makes Save return false, and saves that already finished before
                // the failure are not undone here.
                Trace.WriteLine(exception);

                return false;
            }

            return true;
        }
    }
}
