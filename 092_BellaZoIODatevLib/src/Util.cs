/*
 * Static helpers for DATEV import and export. They build DatevFormat objects from format
 * specifications and add quotes or a semicolon to field text. They also check file names and
 * return a FileInfo, recognize the DATEV file tags and give German captions for some fields.
 * AssignFileInfo reports a failure by appending a resource message to the status builder and
 * returning null, and IsFileNameValid turns that result into a bool.
 */
namespace BellaZo.IO.Datev.Lib
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using MelnoFen.Lib;
    using BellaZo.MelnoFen.Lib;
    using BellaZo.IO.Datev.Lib.Properties;

    public static class Util
    {
        /// <summary>
        /// From Format Specifications to Formats.
        /// </summary>
        public static IEnumerable<IDatevFormat> GetDatevFormats(this IDatevFormatSpecification[] formatSpecifications)
        {
            Condition.ArgumentIsNotNull(formatSpecifications, nameof(formatSpecifications));

            // Select is deferred, so each enumeration creates new format objects.
            return formatSpecifications.Select(CreateFormatFromSpecification);
        }

        /// <summary>
        /// A null item becomes an empty quoted field, so AddQuotes(null) yields two quote characters.
        /// </summary>
        public static string AddQuotes(this string item)
        {
            item = item ?? String.Empty;

            return $"\"{item}\"";
        }

        public static string AddQuotesAndSeparator(string item = null)
        {
            // Appends a semicolon, whatever separator a format specifies.
            return $"{AddQuotes(item)};";
        }

        public static string AddSeparator(string item = null)
        {
            item = item ?? String.Empty;

            return $"{item};";
        }

        public static bool IsFileNameValid(string fileName, StringBuilder status, IOType ioType, bool checkExisting = true)
        {
            Condition.ArgumentIsNotNull(fileName, nameof(fileName));
            Condition.ArgumentIsNotNull(status, nameof(status));

            // Unlike AssignFileInfo, this throws on a null name or status before any check.
            return AssignFileInfo(fileName, status, ioType, checkExisting) != null;
        }

        public static bool IsValidDatevFileTag(string tag)
        {
            // Exact, case-sensitive comparison with the two file tags.
            return (tag == "DTVF" ||
                    tag == "EXTF");
        }

        public static System.IO.FileInfo AssignFileInfo(string fileName, StringBuilder status, IOType ioType, bool checkExisting = true)
        {
            if (status == null)
            {
                // A null status is replaced by a local builder, so the caller learns of a failure
                // only from the null result.
                status = new StringBuilder();
            }
            if (string.IsNullOrEmpty(fileName))
            {
                status.Append(GetStatusMissingFileName(ioType));

                return null;
            }

            System.IO.FileInfo fileInfo;
            try
            {
                // Each exception the FileInfo constructor throws on a bad path is turned into its
                // own status message; any other exception gets the general message.
                fileInfo = new System.IO.FileInfo(fileName);
            }
            catch (System.Security.SecurityException)
            {
                status.Append(Resources.StatusSecurityException);

                return null;
            }
            catch (UnauthorizedAccessException)
            {
                status.Append(Resources.StatusUnauthoizedAccessException);

                return null;
            }
            catch (System.IO.PathTooLongException)
            {
                status.Append(Resources.StatusPathToLongException);

                return null;
            }
            catch (NotSupportedException)
            {
                status.Append(Resources.StatusFileNameNotSupportedException);

                return null;
            }
            catch
            {
                status.Append(Resources.StatusFileNameCommonException);

                return null;
            }

            // With checkExisting false, a path that does not exist yet is accepted.
            if (checkExisting && !fileInfo.Exists)
            {
                status.Append(Resources.StatusFileNotFound);

                return null;
            }

            return fileInfo;
        }

        #region Internal

        public static IDatevFormat CreateFormatFromSpecification(IDatevFormatSpecification specification)
        {
            var datevFormat = new DatevFormat(specification);
            // The caption is the numeric format type, e.g. type value 3 gives the key "00-3".
            var datevFormatTypeNameCaption = ((byte)specification.FormatType).ToString();
            datevFormat.Add(
                new DatevFormatData(
                    datevFormat,
                    $"00-{datevFormatTypeNameCaption}",
                    $"{Resources.CaptionFormatSpecification} {specification.Name}",
                    string.Empty));

            // One field mapping is added per field specification, at that specification's
            // position.
            foreach (var fieldSpecification in specification.GetFieldSpecifications())
            {
                datevFormat.Add(new DatevFormatFieldMapping(
                                    datevFormat, 
                                    fieldSpecification, 
                                    fieldSpecification.GetPosition()));
            }

            return datevFormat;
        }

        #endregion

        public static string ExtractStreetNumber(string street)
        {
            // The street number is the last space-separated piece, e.g. "Main Street 12" gives
            // "12"; a single word gives an empty string.
            var parts = street.Split(' ');
            if (parts.Length <= 1)
            {
                return string.Empty;
            }
            else
            {
                return parts.Last();
            }
        }

        public static string GetDatevFieldCaption(DatevField datevField, bool alternativeCaption = false, int count = -1)
        {
            switch (datevField)
            {
                case DatevField.Account:
                    // alternativeCaption changes only this caption.
                    return alternativeCaption ? "Konto" : "Kontonummer";
                case DatevField.ImpersonalAccountName:
                    return "Kontobeschriftung";
                case DatevField.NameCompany:
                    return "Name (Adressattyp Unternehmen)";
                case DatevField.LineOfBusiness:
                    return "Unternehmensgegenstand";
                case DatevField.NameNaturalPerson:
                    return "Name (Adressattyp natürl. Person)";
                // Fields without a caption here get an empty string.
                default:
                    return string.Empty;
            }
        }

        #region Private

        private static string GetStatusMissingFileName(IOType ioType)
        {
            switch (ioType)
            {
                case IOType.Import:
                    return Resources.StatusImportSelectFileName;
                case IOType.Export:
                    return Resources.StatusExportEnterFileName;
                // IO types other than import and export get the general message.
                default:
                    return Resources.StatusMissingFileName;
            }
        }

        #endregion
    }
}
