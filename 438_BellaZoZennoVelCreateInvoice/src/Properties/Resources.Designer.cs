namespace BellaZo.ZennoVel.CreateInvoice.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    [System.Runtime.CompilerServices.CompilerGenerated]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("BellaZo.ZennoVel.CreateInvoice.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string CaptionPlural
        {
            get { return ResourceManager.GetString("CaptionPlural", resourceCulture); }
        }

        internal static string CaptionSingular
        {
            get { return ResourceManager.GetString("CaptionSingular", resourceCulture); }
        }

        internal static string FieldPrefixAllFields
        {
            get { return ResourceManager.GetString("FieldPrefixAllFields", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon", resourceCulture); }
        }

        internal static string ParamAcccountingCircleText
        {
            get { return ResourceManager.GetString("ParamAcccountingCircleText", resourceCulture); }
        }

        internal static string ParamAccountingDate
        {
            get { return ResourceManager.GetString("ParamAccountingDate", resourceCulture); }
        }

        internal static string ParamAccountingYear
        {
            get { return ResourceManager.GetString("ParamAccountingYear", resourceCulture); }
        }

        internal static string ParamAllFields
        {
            get { return ResourceManager.GetString("ParamAllFields", resourceCulture); }
        }

        internal static string ParamDateCreation
        {
            get { return ResourceManager.GetString("ParamDateCreation", resourceCulture); }
        }

        internal static string ParamDocumentDate
        {
            get { return ResourceManager.GetString("ParamDocumentDate", resourceCulture); }
        }

        internal static string ParamDocumentNumber
        {
            get { return ResourceManager.GetString("ParamDocumentNumber", resourceCulture); }
        }

        internal static string ParamMemo
        {
            get { return ResourceManager.GetString("ParamMemo", resourceCulture); }
        }

        internal static string ParamPrefixAccount
        {
            get { return ResourceManager.GetString("ParamPrefixAccount", resourceCulture); }
        }

        internal static string ParamPrefixAccountType
        {
            get { return ResourceManager.GetString("ParamPrefixAccountType", resourceCulture); }
        }

        internal static string ParamPrefixAddressor
        {
            get { return ResourceManager.GetString("ParamPrefixAddressor", resourceCulture); }
        }

        internal static string ParamPrefixMandatoryClient
        {
            get { return ResourceManager.GetString("ParamPrefixMandatoryClient", resourceCulture); }
        }

        internal static string ParamPrefixRecipient
        {
            get { return ResourceManager.GetString("ParamPrefixRecipient", resourceCulture); }
        }

        internal static string ParamSuffixAcademicDegrees
        {
            get { return ResourceManager.GetString("ParamSuffixAcademicDegrees", resourceCulture); }
        }

        internal static string ParamSuffixAddressAddOn
        {
            get { return ResourceManager.GetString("ParamSuffixAddressAddOn", resourceCulture); }
        }

        internal static string ParamSuffixAddressBlock
        {
            get { return ResourceManager.GetString("ParamSuffixAddressBlock", resourceCulture); }
        }

        internal static string ParamSuffixAddressLine
        {
            get { return ResourceManager.GetString("ParamSuffixAddressLine", resourceCulture); }
        }

        internal static string ParamSuffixCity
        {
            get { return ResourceManager.GetString("ParamSuffixCity", resourceCulture); }
        }

        internal static string ParamSuffixCountry
        {
            get { return ResourceManager.GetString("ParamSuffixCountry", resourceCulture); }
        }

        internal static string ParamSuffixDepartment
        {
            get { return ResourceManager.GetString("ParamSuffixDepartment", resourceCulture); }
        }

        internal static string ParamSuffixDescription
        {
            get { return ResourceManager.GetString("ParamSuffixDescription", resourceCulture); }
        }

        internal static string ParamSuffixDetails
        {
            get { return ResourceManager.GetString("ParamSuffixDetails", resourceCulture); }
        }

        internal static string ParamSuffixForenames
        {
            get { return ResourceManager.GetString("ParamSuffixForenames", resourceCulture); }
        }

        internal static string ParamSuffixGender
        {
            get { return ResourceManager.GetString("ParamSuffixGender", resourceCulture); }
        }

        internal static string ParamSuffixJournal
        {
            get { return ResourceManager.GetString("ParamSuffixJournal", resourceCulture); }
        }

        internal static string ParamSuffixLastName
        {
            get { return ResourceManager.GetString("ParamSuffixLastName", resourceCulture); }
        }

        internal static string ParamSuffixName
        {
            get { return ResourceManager.GetString("ParamSuffixName", resourceCulture); }
        }

        internal static string ParamSuffixNumber
        {
            get { return ResourceManager.GetString("ParamSuffixNumber", resourceCulture); }
        }

        internal static string ParamSuffixOfficeTitles
        {
            get { return ResourceManager.GetString("ParamSuffixOfficeTitles", resourceCulture); }
        }

        internal static string ParamSuffixPosition
        {
            get { return ResourceManager.GetString("ParamSuffixPosition", resourceCulture); }
        }

        internal static string ParamSuffixPostalCode
        {
            get { return ResourceManager.GetString("ParamSuffixPostalCode", resourceCulture); }
        }

        internal static string ParamSuffixRecipient
        {
            get { return ResourceManager.GetString("ParamSuffixRecipient", resourceCulture); }
        }

        internal static string ParamSuffixSalutation
        {
            get { return ResourceManager.GetString("ParamSuffixSalutation", resourceCulture); }
        }

        internal static string ParamSuffixStreet
        {
            get { return ResourceManager.GetString("ParamSuffixStreet", resourceCulture); }
        }

        internal static string ParamSuffixStreetNumber
        {
            get { return ResourceManager.GetString("ParamSuffixStreetNumber", resourceCulture); }
        }

        internal static string ParamSuffixTitle
        {
            get { return ResourceManager.GetString("ParamSuffixTitle", resourceCulture); }
        }

        internal static string ParamSum
        {
            get { return ResourceManager.GetString("ParamSum", resourceCulture); }
        }

        internal static string ParamSummary
        {
            get { return ResourceManager.GetString("ParamSummary", resourceCulture); }
        }

        internal static string ParamTermsOfPaymentDate
        {
            get { return ResourceManager.GetString("ParamTermsOfPaymentDate", resourceCulture); }
        }

        internal static string ParamTermsOfPaymentDays
        {
            get { return ResourceManager.GetString("ParamTermsOfPaymentDays", resourceCulture); }
        }

        internal static string ParamTimeCreation
        {
            get { return ResourceManager.GetString("ParamTimeCreation", resourceCulture); }
        }

        internal static string ParamUser
        {
            get { return ResourceManager.GetString("ParamUser", resourceCulture); }
        }

        internal static string ParamUserForeName
        {
            get { return ResourceManager.GetString("ParamUserForeName", resourceCulture); }
        }

        internal static string ParamUserLogin
        {
            get { return ResourceManager.GetString("ParamUserLogin", resourceCulture); }
        }

        internal static string ParamUserName
        {
            get { return ResourceManager.GetString("ParamUserName", resourceCulture); }
        }

        internal static string ParamUserSurName
        {
            get { return ResourceManager.GetString("ParamUserSurName", resourceCulture); }
        }

        internal static string Rechnung
        {
            get { return ResourceManager.GetString("Rechnung", resourceCulture); }
        }

        internal static string TermsOfPaymentWithDeductionDateFormat
        {
            get { return ResourceManager.GetString("TermsOfPaymentWithDeductionDateFormat", resourceCulture); }
        }

        internal static string TermsOfPaymentWithDeductionDayFormat
        {
            get { return ResourceManager.GetString("TermsOfPaymentWithDeductionDayFormat", resourceCulture); }
        }

        internal static string TermsOfPaymentWithoutDeductionDateFormat
        {
            get { return ResourceManager.GetString("TermsOfPaymentWithoutDeductionDateFormat", resourceCulture); }
        }

        internal static string TermsOfPaymentWithoutDeductionDayFormat
        {
            get { return ResourceManager.GetString("TermsOfPaymentWithoutDeductionDayFormat", resourceCulture); }
        }

        internal static string TermsOfPaymentWithOutDeductionImmediately
        {
            get { return ResourceManager.GetString("TermsOfPaymentWithOutDeductionImmediately", resourceCulture); }
        }

        internal static string Text
        {
            get { return ResourceManager.GetString("Text", resourceCulture); }
        }
    }
}
