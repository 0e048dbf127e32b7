/*
 * Bundles the mandatory client, the DATEV format and the target file for an IO run. The
 * constructor rejects a null for any of the three, passing a resource message formatted with the
 * class name. The setters are private, so the three values are only set in the constructor.
 */
using System.IO;
using BellaZo.IO.Datev.Lib.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.IO.Datev.Lib
{
    public class IOParameter
    {
        public IOParameter(
            IMandatoryClient mandatoryClient,
            IDatevFormat datevFormat,
            FileInfo fileInfo)
        {
            Condition.ArgumentIsNotNull(mandatoryClient, "mandatoryClient",
                string.Format(Resources.StatusMissingMandatoryClient, nameof(IOParameter)));
            Condition.ArgumentIsNotNull(datevFormat, "datevFormat",
                string.Format(Resources.StatusMissingDatevFormat, nameof(IOParameter)));
            Condition.ArgumentIsNotNull(fileInfo, "fileInfo",
                string.Format(Resources.StatusMissingFileName, nameof(IOParameter)));

            MandatoryClient = mandatoryClient;
            DatevFormat = datevFormat;
            FileInfo = fileInfo;
        }

        public IDatevFormat DatevFormat { get; private set; }

        public FileInfo FileInfo { get; private set; }

        /// <summary>
        /// Derived on every access from the format's specification rather than stored.
        /// </summary>
        public FormatType FormatType { get { return DatevFormat.DatevFormatSpecification.FormatType; } }

        public IMandatoryClient MandatoryClient { get; private set; }
    }
}
