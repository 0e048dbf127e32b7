/*
 * Holds a client's number, name and description, plus the owning client and its lock and finish
 * dates, with display metadata for the date and client properties. The constructor truncates both
 * dates to midnight, so booking checks compare against whole days, and passes the tag flags to the
 * base data.
 */
namespace BellaZo.Base.Lib
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using BellaZo.MelnoFen.Lib;

    public class MandatoryClientData : NumberNameDescriptionData
    {
        private readonly IMandatoryClient _mandatoryClient;

        /// <summary>
        /// The MinValue initializers are always overwritten, since the only constructor assigns
        /// both fields.
        /// </summary>
        private readonly DateTime _dateFinish = DateTime.MinValue;

        private readonly DateTime _dateLock = DateTime.MinValue;

        public MandatoryClientData(IMandatoryClient mandatoryClient, string number, string name, string description,
            DateTime dateLock, DateTime dateFinish, bool allowTags = true, bool createTags = true)
            : base(number, name, description, allowTags, createTags)
        {
            _mandatoryClient = mandatoryClient;
            // .Date drops the time part, e.g. 17:30 on a day becomes 00:00 of that day.
            _dateLock = dateLock.Date;
            _dateFinish = dateFinish.Date;
        }

        /// <summary>
        /// Format "d" renders the value as a short date in the current culture.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = nameof(Properties.Resources.DisplayNameDateFinish))
        , DisplayFormat(DataFormatString = "d")
        ]
        public DateTime DateFinish => _dateFinish;

        [Display(ResourceType = typeof(Properties.Resources), Name = nameof(Properties.Resources.DisplayNameDateLock)),
         DisplayFormat(DataFormatString = "d")]
        public DateTime DateLock => _dateLock;

        [Display(ResourceType = typeof(Properties.Resources), Name = nameof(Properties.Resources.DisplayNameMandatoryClient))
        ]
        public IMandatoryClient MandatoryClient => _mandatoryClient;
    }
}
