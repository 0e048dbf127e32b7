/*
 * Assigns sequential document numbers to accounting circles whose document type has
 * auto-generation enabled. Init loads the embedded XML config into the direct-data plugin under
 * this class's full type name. That same name is later passed to ExecuteScalar to run a named
 * count statement, so Init has to run before either public numbering method. The two public
 * methods differ only in which statement they ask for, drafts or real data. For each client and
 * document type pair, the stored count is queried once per call and then incremented in memory for
 * every circle that shares the pair.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Base.TransactionDataDocumentNumberGenerator.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.TransactionDataDocumentNumberGenerator
{
    public sealed class PluginTransactionDataDocumentNumberGenerator : Plugin, IPluginTransactionDataDocumentNumberBuilder
    {
        private readonly string _config;

        public PluginTransactionDataDocumentNumberGenerator()
        {
            _config = Resources.Config;
        }

        [Requirement]
        public IPluginDirectData PluginDirectData { get; set; }
        private string _namespace;

        public override void Init()
        {
            _namespace = GetType().FullName;

            // An empty or whitespace config is skipped, so no statements are registered under the
            // namespace.
            if (!string.IsNullOrWhiteSpace(_config))
            {
                var configXml = new XmlDocument();
                configXml.LoadXml(_config);

                PluginDirectData.AddConfig(_namespace, configXml);
            }
        }

        public void SetDocumentNumbersForDrafts(AccountingCircle[] accountingCircles)
        {
            AssertParameters(accountingCircles);

            SetDocumentNumbers(accountingCircles, "document_type_count_draft");
        }

        public void SetDocumentNumbersForRealData(AccountingCircle[] accountingCircles)
        {
            AssertParameters(accountingCircles);

            SetDocumentNumbers(accountingCircles, "document_type_count_realdata");
        }

        /// <summary>
        /// Rejects a null or empty array, and any array containing a circle whose document type
        /// lacks auto-generation.
        /// </summary>
        private void AssertParameters(AccountingCircle[] accountingCircles)
        {
            accountingCircles.ArgumentIsNotNull(nameof(accountingCircles));
            accountingCircles.ArgumentIs(c => c.Any(), nameof(accountingCircles));
            accountingCircles.ArgumentIs(c => c.All(circles => circles.DocumentType.AutoGeneration), nameof(accountingCircles));
        }

        private int GetDocumentTypeCount(string statement, int mandatoryClientId, int documenTypeId)
        {
            // The boxed scalar is unboxed as long and then narrowed to int, so the statement must
            // return a 64-bit integer.
            return (int)(long) PluginDirectData.ExecuteScalar(_namespace, statement, mandatoryClientId, documenTypeId);
        }

        private void SetDocumentNumbers(AccountingCircle[] accountingCircles, string statement)
        {
            var dicCountValues = new Dictionary<string, int>();

            lock (dicCountValues)
            {
                foreach (var circle in accountingCircles)
                {
                    var mandatoryClientId = circle.MandatoryClient.Id;
                    var documentTypeId = circle.DocumentType.Id;
                    var documentTypeKey = mandatoryClientId + "-" + documentTypeId;

                    int count;

                    if (!dicCountValues.ContainsKey(documentTypeKey))
                    {
                        count = GetDocumentTypeCount(statement, mandatoryClientId, documentTypeId);
                        dicCountValues[documentTypeKey] = count;
                    }

                    // Example: client 3 and type 7 with a stored count of 5 give the key "3-7".
                    // The first such circle gets 6 and the next gets 7, without a second query.
                    var value = ++dicCountValues[documentTypeKey];

                    DocumentNumberBuilder.UpdateDocumentNumber(circle, value);
                }
            }
        }
    }
}
