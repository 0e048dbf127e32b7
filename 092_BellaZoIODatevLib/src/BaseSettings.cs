/*
 * Presents one mandatory client's DATEV base settings as read-only values. The client is fixed at
 * construction. Every setting getter except LengthPersonalAccounts hands a selector over
 * IBaseSettingsData to the base class's FromLastData, so the values come from data held by that
 * base class rather than from fields here. ToString joins a resource caption and the client.
 */
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib.Properties;
using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.IO.Datev.Lib
{
    public class BaseSettings : VersionedDataObject<IBaseSettingsData>, IBaseSettings
    {
        public BaseSettings(IMandatoryClient bellaZoMandatoryClient)
        {
            // Rejects a null client up front; the exception message is formatted with this class
            // name.
            if(bellaZoMandatoryClient == null)     
            {
                throw new ArgumentNullException(nameof(bellaZoMandatoryClient), string.Format(Resources.ExceptionMessageBellaZoMandatoryClientIsNull, nameof(BaseSettings)));
            }
            this.BellaZoMandatoryClient = bellaZoMandatoryClient;
        }

        public override string ToString()
        {
            return Resources.CaptionBaseSettings + " " + this.BellaZoMandatoryClient;
        }

        public int ConsultantNumber
        {
            get
            {
                return base.FromLastData(data => data.ConsultantNumber);
            }
        }

        public int DatevMandatoryClientNumber
        {
            get
            {
                return base.FromLastData(data => data.DatevMandatoryClientNumber);
            }
        }

        public bool ExportExcludeAccountingCirclesPairEqualsSkipInternalAccounts
        {
            get
            {
                return base.FromLastData(data => data.ExportExcludeAccountingCirclesPairEqualsSkipInternalAccounts);
            }
        }

        public DateTime FiscalYearBegin
        {
            get
            {
                return base.FromLastData(data => data.FiscalYearBegin);
            }
        }

        public int LengthImpersonalAccounts
        {
            get
            {
                return base.FromLastData(data => data.LengthImpersonalAccounts);
            }
        }

        public int LengthPersonalAccounts
        {
            get
            {
                // Not stored: personal account numbers are taken as one digit longer than
                // impersonal ones. A length of 4 gives 5, and the 4 to 8 range that
                // BaseSettingsData enforces yields 5 to 9.
                return LengthImpersonalAccounts + 1;
            }
        }

        public string PairNumberAdditionalInformationBellaZoIdentity
        {
            get
            {
                return base.FromLastData(data => data.PairNumberAdditionalInformationBellaZoIdentity);
            }
        }

        public bool ProcessBellaZoIdentity
        {
            get
            {
                return base.FromLastData(data => data.ProcessBellaZoIdentity);
            }
        }

        public IMandatoryClient BellaZoMandatoryClient { get; private set; }
    }
}
