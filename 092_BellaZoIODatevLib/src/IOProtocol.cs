/*
 * Records one import or export run: file name, raw data and its hash, IO direction, format type,
 * text, parent protocol and mandatory client, plus a tag-id range and unprocessed JSON that are
 * filled in later. The short constructor computes an MD5 hex string of rawData and chains to the
 * main constructor. When rawData is null, the hash passed on is null and so does not meet the main
 * constructor's non-empty hash condition. Number, Name and Description are derived on every read
 * from the inherited Id, creation time and creating user.
 */
using BellaZo.Payment.Lib;
using System;
using System.IO;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    public class IOProtocol : UserCreatedObject, IIOProtocol
    {
        public IOProtocol(string fileName, string rawData, IOType ioType, FormatType formatType, string text, IIOProtocol parentProtocol, IMandatoryClient mandatoryClient)
            : this(fileName, rawData, rawData.IsNull() ? null : rawData.MD5Hex(), ioType, formatType, text, parentProtocol, mandatoryClient)
        {
        }

        public IOProtocol(string fileName, string rawData, string hash, IOType ioType, FormatType formatType, string text, IIOProtocol parentProtocol, IMandatoryClient mandatoryClient)
        {
            Condition.ArgumentIsNotNull(mandatoryClient, nameof(mandatoryClient));
            Condition.ArgumentIs(fileName, fn => !string.IsNullOrEmpty(fn), nameof(fileName));
            Condition.ArgumentIs(hash, h => !string.IsNullOrEmpty(h), nameof(hash));

            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("string.IsNullOrEmpty(fileName)");
            }

            FileName = fileName;
            RawData = rawData;
            Hash = hash;
            IOType = ioType;
            FormatType = formatType;
            Text = text;
            ParentProtocol = parentProtocol;
            MandatoryClient = mandatoryClient;
            // Starts as an empty string rather than null, so readers can use it without a null
            // check.
            JsonNotProcessed = string.Empty;
        }

        /// <summary>
        /// Example: Id 7 gives "0007 " followed by the short date and short time in the current
        /// culture. PadLeft never truncates, so ids with more than four digits appear in full.
        /// </summary>
        public string Number => Id.ToString().PadLeft(4, '0') + " " + TimeCreation.ToShortDateString() + " " + TimeCreation.ToShortTimeString();
        /// <summary>
        /// Strips any directory part, so only the file name itself is shown.
        /// </summary>
        public string Name => Path.GetFileName(FileName);
        public string Description => "Exportiert am: " + Number + " durch: " + UserCreation.Name;

        public string FileName { get; }

        public FormatType FormatType { get; }

        public string Hash { get; }

        public string RawData { get; }

        /// <summary>
        /// Unlike the other constructor values, IOType stays writable after construction.
        /// </summary>
        public IOType IOType { get; set; }

        public string Text { get; }

        public int IdFirstTag { get; set; }

        public int IdLastTag { get; set; }

        public IIOProtocol ParentProtocol { get; }

        public IMandatoryClient MandatoryClient { get; }

        public string JsonNotProcessed { get; set; }
    }
}
