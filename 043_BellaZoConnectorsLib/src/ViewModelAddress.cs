/*
 * Edit model for one postal address. It copies an Address into bindable properties, exposes
 * caption lists for the address-type and delivery-type pickers, reports per-field errors through
 * the string indexer, and builds a new Address from the edited values. A setter only raises a
 * change when the value differs, and the base view model then recomputes IsModified and IsValid
 * after each change. The parent address list decides the default type of a newly added entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Connectors.Lib
{
    /// <summary>
    /// Typed over Address, so Create returns that record type and Original holds it.
    /// </summary>
    public sealed class ViewModelAddress : ViewModelBase<Address>
    {
        #region Fields

        private string _addOn;
        private string _city;
        private string _country;
        private DeliveryType _deliveryType;
        private string _street;
        private AddressType _type;
        private string _zipCode;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Wraps an existing Address at the given position in its list.
        /// </summary>
        public ViewModelAddress(int position, Address address)
            : base(position, address)
        {
        }

        /// <summary>
        /// Creates instance with default address type ADR_HOUSE.
        /// </summary>
        /// <remarks>
        /// Public empty constructor required in order to use this class in lists. Technically
        /// speaking not required, but since an address normally have this default, this is
        /// provided here.
        /// </remarks>
        public ViewModelAddress()
        {
        }

        #endregion Constructors

        #region Properties

        public string AddOn
        {
            get { return _addOn; }
            // Every setter here follows the same pattern: compare, store, then raise the change so
            // that errors, IsModified and IsValid are recomputed.
            set
            {
                if (_addOn != value)
                {
                    _addOn = value;
                    OnPropertyChanged(nameof(AddOn));
                }
            }
        }

        public string City
        {
            get { return _city; }
            set
            {
                if (_city != value)
                {
                    _city = value;
                    OnPropertyChanged(nameof(City));
                }
            }
        }

        /// <summary>
        /// Provides readonly authorized list of country names.
        /// </summary>
        public List<string> Countries
        {
            // Built anew on each read from the ISO 3166 country table, keeping only the names.
            get { return Iso3166Country.GetCountries().Select(c => c.Name).ToList(); }
        }

        public string Country
        {
            get { return _country; }
            set
            {
                if (_country != value)
                {
                    _country = value;
                    OnPropertyChanged(nameof(Country));
                }
            }
        }

        public DeliveryType DeliveryType
        {
            get { return _deliveryType; }
            set
            {
                if (_deliveryType != value)
                {
                    _deliveryType = value;
                    OnPropertyChanged(nameof(DeliveryType));
                }
            }
        }

        public List<Tuple<DeliveryType, string>> DeliveryTypes
        {
            get
            {
                // A new list is built on each read, pairing each delivery choice with its
                // localised caption for a picker; only street and post-office box are offered.
                return new List<Tuple<DeliveryType, string>>()
                {
                    new Tuple<DeliveryType, string>(DeliveryType.Street, BellaZo.Connectors.Lib.Properties.Resources.CaptionStreet),
                    new Tuple<DeliveryType, string>(DeliveryType.PostOfficeBox, BellaZo.Connectors.Lib.Properties.Resources.CaptionPostOfficeBox),
                };
            }
        }

        public string Street
        {
            get { return _street; }
            set
            {
                if (_street != value)
                {
                    _street = value;
                    OnPropertyChanged(nameof(Street));
                }
            }
        }

        public AddressType Type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    OnPropertyChanged(nameof(Type));
                }
            }
        }

        public List<Tuple<AddressType, string>> Types
        {
            get
            {
                // Address types work the same way: house, post, delivery and other, each with its
                // caption.
                return new List<Tuple<AddressType, string>>()
                {
                    new Tuple<AddressType, string>(AddressType.House, BellaZo.Connectors.Lib.Properties.Resources.CaptionHouse),
                    new Tuple<AddressType, string>(AddressType.Post, BellaZo.Connectors.Lib.Properties.Resources.CaptionPost),
                    new Tuple<AddressType, string>(AddressType.Delivery, BellaZo.Connectors.Lib.Properties.Resources.CaptionDelivery),
                    new Tuple<AddressType, string>(AddressType.Other, BellaZo.Connectors.Lib.Properties.Resources.CaptionOther),
                };
            }
        }

        public string ZipCode
        {
            get { return _zipCode; }
            set
            {
                if (_zipCode != value)
                {
                    _zipCode = value;
                    OnPropertyChanged(nameof(ZipCode));
                }
            }
        }

        /// <summary>
        /// Per-property error text for data-bound validation, where null means no error. Country
        /// and AddOn are never flagged.
        /// </summary>
        public override string this[string propertyName]
        {
            get
            {
                switch (propertyName)
                {
                    // Both properties return the same message when a post-office box is combined
                    // with the house type, so either control shows the conflict. A post-office box
                    // with the post, delivery or other type is accepted.
                    case nameof(DeliveryType):
                    case nameof(Type):
                        if (this.DeliveryType == DeliveryType.PostOfficeBox && this.Type == AddressType.House)
                        {
                            return BellaZo.Connectors.Lib.Properties.Resources.ErrorPostOfficePoxForPostOnly;
                        }
                        break;

                    // City, street and zip code count as missing when they are null, empty or
                    // whitespace only.
                    case nameof(City):
                        if (string.IsNullOrWhiteSpace(this.City))
                        {
                            return BellaZo.Connectors.Lib.Properties.Resources.ErrorMissingAddressCity;
                        }
                        break;

                    case nameof(Street):
                        if (string.IsNullOrWhiteSpace(this.Street))
                        {
                            return BellaZo.Connectors.Lib.Properties.Resources.ErrorMissingAddressStreet;
                        }
                        break;

                    case nameof(ZipCode):
                        if (string.IsNullOrWhiteSpace(this.ZipCode))
                        {
                            return BellaZo.Connectors.Lib.Properties.Resources.ErrorMissingAddressZipCode;
                        }
                        break;
                }
                return null;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Empties the text fields and returns the type to House; DeliveryType keeps its current
        /// value.
        /// </summary>
        protected override void Clear()
        {
            this.City = string.Empty;
            this.Country = string.Empty;
            this.Street = string.Empty;
            this.AddOn = string.Empty;
            this.Type = AddressType.House;
            this.ZipCode = string.Empty;
        }

        public void ReInitAddressType()
        {
            // Only addresses inside an address list are changed. An address added while the
            // parent's Existing collection is empty becomes House, and every later one becomes
            // Other; for example, adding a third address gives Other.
            if (Parent is ViewModelAddresses)
            {
                this.Type = (((ViewModelAddresses)this.Parent).Existing.Count == 0)
                                ? AddressType.House
                                : AddressType.Other;
            }
        }

        /// <summary>
        /// Builds a fresh Address from the current values and leaves the original untouched.
        /// DeliveryType is stored as the IsPostOfficeBox flag.
        /// </summary>
        public override Address Create()
        {
            return new Address()
            {
                Type = this.Type,
                Street = this.Street,
                AddOn = this.AddOn,
                ZipCode = this.ZipCode,
                City = this.City,
                Country = this.Country,
                IsPostOfficeBox = (this.DeliveryType == DeliveryType.PostOfficeBox),
            };
        }

        protected override void Fill()
        {
            // The flag maps back to the enum: true gives PostOfficeBox and false gives Street.
            // Each assignment raises a change, so validity is recomputed as the fields are filled.
            this.DeliveryType = (Original.IsPostOfficeBox ? DeliveryType.PostOfficeBox : DeliveryType.Street);
            this.City = Original.City;
            this.Country = Original.Country;
            this.Street = Original.Street;
            this.AddOn = Original.AddOn;
            this.Type = Original.Type;
            this.ZipCode = Original.ZipCode;
        }

        protected override bool GetIsValid()
        {
            // Rejects a post-office box with the house type. It then needs a non-empty zip code
            // and a non-blank city and street, also for post-office boxes. Example: type Post,
            // post-office box, zip "12345", city and street filled gives true.
            if (!(this.Type == AddressType.House && this.DeliveryType == DeliveryType.PostOfficeBox))
            {
                if (!string.IsNullOrEmpty(ZipCode))
                {
                    if (!string.IsNullOrWhiteSpace(City))
                    {
                        if (!string.IsNullOrWhiteSpace(Street))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public override bool IsMatch(string filter)
        {
            // Searches city, country, street, add-on and zip code by substring, ignoring case. A
            // blank filter matches every address, and the type is not searched.
            return this.HaveAnyMatchIn(filter, new List<string>() { City, Country, Street, AddOn, ZipCode });
        }

        #endregion Methods
    }
}
