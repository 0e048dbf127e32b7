namespace BellaZo.IO.Datev.PresentationImport.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BellaZo.IO.Datev.PresentationImport.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string AccessDescription
        {
            get
            {
                return ResourceManager.GetString("AccessDescription", resourceCulture);
            }
        }

        internal static string ActionNameCreatePeriodMapping
        {
            get
            {
                return ResourceManager.GetString("ActionNameCreatePeriodMapping", resourceCulture);
            }
        }

        internal static string Caption
        {
            get
            {
                return ResourceManager.GetString("Caption", resourceCulture);
            }
        }

        internal static string CaptionAmountSales
        {
            get
            {
                return ResourceManager.GetString("CaptionAmountSales", resourceCulture);
            }
        }

        internal static string CaptionConsolidation
        {
            get
            {
                return ResourceManager.GetString("CaptionConsolidation", resourceCulture);
            }
        }

        internal static string CaptionImportFile
        {
            get
            {
                return ResourceManager.GetString("CaptionImportFile", resourceCulture);
            }
        }

        internal static string CaptionOpenItemNumber
        {
            get
            {
                return ResourceManager.GetString("CaptionOpenItemNumber", resourceCulture);
            }
        }

        internal static string CaptionPreview
        {
            get
            {
                return ResourceManager.GetString("CaptionPreview", resourceCulture);
            }
        }

        internal static string CaptionProtocol
        {
            get
            {
                return ResourceManager.GetString("CaptionProtocol", resourceCulture);
            }
        }

        internal static string CaptionTimestampProcessed
        {
            get
            {
                return ResourceManager.GetString("CaptionTimestampProcessed", resourceCulture);
            }
        }

        internal static string CaptionUser
        {
            get
            {
                return ResourceManager.GetString("CaptionUser", resourceCulture);
            }
        }

        internal static string Description
        {
            get
            {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }

        internal static string ExceptionMessageDocumentTypeContainsInvalidPattern
        {
            get
            {
                return ResourceManager.GetString("ExceptionMessageDocumentTypeContainsInvalidPattern", resourceCulture);
            }
        }

        internal static string MessageAccountingPurposeAssessmentAssigned
        {
            get
            {
                return ResourceManager.GetString("MessageAccountingPurposeAssessmentAssigned", resourceCulture);
            }
        }

        internal static string MessageAccountingPurposeCommon
        {
            get
            {
                return ResourceManager.GetString("MessageAccountingPurposeCommon", resourceCulture);
            }
        }

        internal static string MessageAccountingPurposeNoneAssessment
        {
            get
            {
                return ResourceManager.GetString("MessageAccountingPurposeNoneAssessment", resourceCulture);
            }
        }

        internal static string MessageCaptionCommon
        {
            get
            {
                return ResourceManager.GetString("MessageCaptionCommon", resourceCulture);
            }
        }

        internal static string MessageCreateMandatesNotComplete
        {
            get
            {
                return ResourceManager.GetString("MessageCreateMandatesNotComplete", resourceCulture);
            }
        }

        internal static string MessageFatalErrorDuringImport
        {
            get
            {
                return ResourceManager.GetString("MessageFatalErrorDuringImport", resourceCulture);
            }
        }

        internal static string MessageImportWasCancled
        {
            get
            {
                return ResourceManager.GetString("MessageImportWasCancled", resourceCulture);
            }
        }

        internal static string MessageImportWasNotComplete
        {
            get
            {
                return ResourceManager.GetString("MessageImportWasNotComplete", resourceCulture);
            }
        }

        internal static string MessageNothingToImportAccounts
        {
            get
            {
                return ResourceManager.GetString("MessageNothingToImportAccounts", resourceCulture);
            }
        }

        internal static string MessageNothingToImportBookStack
        {
            get
            {
                return ResourceManager.GetString("MessageNothingToImportBookStack", resourceCulture);
            }
        }

        internal static string MessageNothingWasImported
        {
            get
            {
                return ResourceManager.GetString("MessageNothingWasImported", resourceCulture);
            }
        }

        internal static string MessageQuestionCaptionImportBookStack
        {
            get
            {
                return ResourceManager.GetString("MessageQuestionCaptionImportBookStack", resourceCulture);
            }
        }

        internal static string MessageTextPosiblePayrollImport
        {
            get
            {
                return ResourceManager.GetString("MessageTextPosiblePayrollImport", resourceCulture);
            }
        }

        internal static string MessageTextTransactionAbortedException
        {
            get
            {
                return ResourceManager.GetString("MessageTextTransactionAbortedException", resourceCulture);
            }
        }

        internal static string PeriodsAccountClassNamePart
        {
            get
            {
                return ResourceManager.GetString("PeriodsAccountClassNamePart", resourceCulture);
            }
        }

        internal static string PeriodsDefaultAccountName
        {
            get
            {
                return ResourceManager.GetString("PeriodsDefaultAccountName", resourceCulture);
            }
        }

        internal static string Protocol_frx
        {
            get
            {
                return ResourceManager.GetString("Protocol_frx", resourceCulture);
            }
        }

        internal static string QuestionCaptionCreateMissingMandates
        {
            get
            {
                return ResourceManager.GetString("QuestionCaptionCreateMissingMandates", resourceCulture);
            }
        }

        internal static string QuestionStartImportBookStack
        {
            get
            {
                return ResourceManager.GetString("QuestionStartImportBookStack", resourceCulture);
            }
        }

        internal static string QuestionTextAccountingCirclesValidationErrors
        {
            get
            {
                return ResourceManager.GetString("QuestionTextAccountingCirclesValidationErrors", resourceCulture);
            }
        }

        internal static string QuestionTextCancelImport
        {
            get
            {
                return ResourceManager.GetString("QuestionTextCancelImport", resourceCulture);
            }
        }

        internal static string QuestionTextConsolidateToOneFile
        {
            get
            {
                return ResourceManager.GetString("QuestionTextConsolidateToOneFile", resourceCulture);
            }
        }

        internal static string QuestionTextCreateMissingMandates
        {
            get
            {
                return ResourceManager.GetString("QuestionTextCreateMissingMandates", resourceCulture);
            }
        }

        internal static string QuestionTextMultipleImportsAll
        {
            get
            {
                return ResourceManager.GetString("QuestionTextMultipleImportsAll", resourceCulture);
            }
        }

        internal static string QuestionTextMultipleImportsAny
        {
            get
            {
                return ResourceManager.GetString("QuestionTextMultipleImportsAny", resourceCulture);
            }
        }

        internal static string QuestionTextMultipleImportsCommon
        {
            get
            {
                return ResourceManager.GetString("QuestionTextMultipleImportsCommon", resourceCulture);
            }
        }

        internal static string QuestionTextMultipleImportsHint
        {
            get
            {
                return ResourceManager.GetString("QuestionTextMultipleImportsHint", resourceCulture);
            }
        }

        internal static string QuestionTextRetryImport
        {
            get
            {
                return ResourceManager.GetString("QuestionTextRetryImport", resourceCulture);
            }
        }

        internal static string QuestionTextStartImportWithNotImportableRows
        {
            get
            {
                return ResourceManager.GetString("QuestionTextStartImportWithNotImportableRows", resourceCulture);
            }
        }

        internal static string StatusConsolidateFiles
        {
            get
            {
                return ResourceManager.GetString("StatusConsolidateFiles", resourceCulture);
            }
        }

        internal static string StatusCreatingAccountingCircles
        {
            get
            {
                return ResourceManager.GetString("StatusCreatingAccountingCircles", resourceCulture);
            }
        }

        internal static string StatusEnterMandatoryClient
        {
            get
            {
                return ResourceManager.GetString("StatusEnterMandatoryClient", resourceCulture);
            }
        }

        internal static string StatusFileCreated
        {
            get
            {
                return ResourceManager.GetString("StatusFileCreated", resourceCulture);
            }
        }

        internal static string StatusImportCancled
        {
            get
            {
                return ResourceManager.GetString("StatusImportCancled", resourceCulture);
            }
        }

        internal static string StatusImportDone
        {
            get
            {
                return ResourceManager.GetString("StatusImportDone", resourceCulture);
            }
        }

        internal static string StatusImporting
        {
            get
            {
                return ResourceManager.GetString("StatusImporting", resourceCulture);
            }
        }

        internal static string StatusImportInProgress
        {
            get
            {
                return ResourceManager.GetString("StatusImportInProgress", resourceCulture);
            }
        }

        internal static string StatusImportResult
        {
            get
            {
                return ResourceManager.GetString("StatusImportResult", resourceCulture);
            }
        }

        internal static string StatusImportWillBeStarted
        {
            get
            {
                return ResourceManager.GetString("StatusImportWillBeStarted", resourceCulture);
            }
        }

        internal static string StatusInValidOptionCreateMissingBranchRuleForKost1Kost2
        {
            get
            {
                return ResourceManager.GetString("StatusInValidOptionCreateMissingBranchRuleForKost1Kost2", resourceCulture);
            }
        }

        internal static string StatusLastImport
        {
            get
            {
                return ResourceManager.GetString("StatusLastImport", resourceCulture);
            }
        }

        internal static string StatusMissingConsolidation
        {
            get
            {
                return ResourceManager.GetString("StatusMissingConsolidation", resourceCulture);
            }
        }

        internal static string StatusMissingDocumentType
        {
            get
            {
                return ResourceManager.GetString("StatusMissingDocumentType", resourceCulture);
            }
        }

        internal static string StatusNotSupportedTagCurrencyInHeader
        {
            get
            {
                return ResourceManager.GetString("StatusNotSupportedTagCurrencyInHeader", resourceCulture);
            }
        }

        internal static string StatusPostProcessingAccountingCircles
        {
            get
            {
                return ResourceManager.GetString("StatusPostProcessingAccountingCircles", resourceCulture);
            }
        }

        internal static string StatusReadingFile
        {
            get
            {
                return ResourceManager.GetString("StatusReadingFile", resourceCulture);
            }
        }

        internal static string StatusReadyToImport
        {
            get
            {
                return ResourceManager.GetString("StatusReadyToImport", resourceCulture);
            }
        }

        internal static string StatusSavingAccountingCircles
        {
            get
            {
                return ResourceManager.GetString("StatusSavingAccountingCircles", resourceCulture);
            }
        }

        internal static string StatusSavingImportData
        {
            get
            {
                return ResourceManager.GetString("StatusSavingImportData", resourceCulture);
            }
        }

        internal static string StatusWriteFileConsolidated
        {
            get
            {
                return ResourceManager.GetString("StatusWriteFileConsolidated", resourceCulture);
            }
        }

        internal static string TextAccount
        {
            get
            {
                return ResourceManager.GetString("TextAccount", resourceCulture);
            }
        }

        internal static string TextBookStackAllToImport
        {
            get
            {
                return ResourceManager.GetString("TextBookStackAllToImport", resourceCulture);
            }
        }

        internal static string TextBookStackPartErrors
        {
            get
            {
                return ResourceManager.GetString("TextBookStackPartErrors", resourceCulture);
            }
        }

        internal static string TextBookStackPartRemainingAlreadyImported
        {
            get
            {
                return ResourceManager.GetString("TextBookStackPartRemainingAlreadyImported", resourceCulture);
            }
        }

        internal static string TextErrorImportRow
        {
            get
            {
                return ResourceManager.GetString("TextErrorImportRow", resourceCulture);
            }
        }

        internal static string TextErrorStatus
        {
            get
            {
                return ResourceManager.GetString("TextErrorStatus", resourceCulture);
            }
        }

        internal static string TextNotProcessed
        {
            get
            {
                return ResourceManager.GetString("TextNotProcessed", resourceCulture);
            }
        }

        internal static string TextNotTransfered
        {
            get
            {
                return ResourceManager.GetString("TextNotTransfered", resourceCulture);
            }
        }

        internal static string TextPartBookStackBegin
        {
            get
            {
                return ResourceManager.GetString("TextPartBookStackBegin", resourceCulture);
            }
        }

        internal static string TextPartBookStackExludeBecauseFromExport
        {
            get
            {
                return ResourceManager.GetString("TextPartBookStackExludeBecauseFromExport", resourceCulture);
            }
        }

        internal static string TextPartBookStackQuestionEnd
        {
            get
            {
                return ResourceManager.GetString("TextPartBookStackQuestionEnd", resourceCulture);
            }
        }

        internal static string TextPartNothingToImportCancelImport
        {
            get
            {
                return ResourceManager.GetString("TextPartNothingToImportCancelImport", resourceCulture);
            }
        }
    }
}
