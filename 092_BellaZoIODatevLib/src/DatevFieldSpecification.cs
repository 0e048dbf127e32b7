namespace BellaZo.IO.Datev.Lib
{
	using System;
	using System.Linq;

	using BellaZo.MelnoFen.Lib;


	/// <summary>
	/// A field of a format specification whose name, position and limits are taken from its latest
	/// data version.
	/// </summary>
	public class DatevFieldSpecification
		: VersionedDataObject<DatevFieldSpecificationData>, IDatevFieldSpecification
	{
		#region Constructors ************************************************
		/// <summary>
		/// Initializes a new instance of the <see cref="DatevFieldSpecification"/> class.
		/// </summary>
		/// <param name="datevField">The datev values field.</param>
		/// <param name="typeCode">The type code.</param>
		public DatevFieldSpecification(DatevField datevField, DatevTypeCode typeCode)
			: base()
		{
			// Set properties.
			DatevField = datevField;
			// The field and the type code are fixed at construction. Everything else comes from
			// the data.
			TypeCode = typeCode;
		}
		#endregion Constructors *********************************************


		#region Properties **************************************************
		/// <summary>
		/// The Datev field associated with this specification.
		/// </summary>
		public DatevField DatevField { get; private set; }


		/// <summary>
		/// Determines whether this field is required or not.
		/// </summary>
		public bool IsRequired
		{
			get
			{
				// With no data the field counts as not required, usable for export and unlimited
				// in length.
				if (!HasData) { return false; }
				return GetLast().IsRequired;
			}
		}


		/// <summary>
		/// Determines whether this field can be used by BellaZo or not.
		/// </summary>
		public bool IsUsedByBellaZoExport
		{
			get
			{
				if (!HasData) { return true; }
				return GetLast().IsUsedByBellaZoExport;
			}
		}


		/// <summary>
		/// The maximum length of this field - 0 if unlimited.
		/// </summary>
		public ushort MaxLength
		{
			get
			{
				if (!HasData) { return 0; }
				return GetLast().MaxLength;
			}
		}


		/// <summary>
		/// The Datev type code.
		/// </summary>
		public DatevTypeCode TypeCode { get; private set; }
		#endregion Properties ***********************************************



		#region Methods *****************************************************
		/// <summary>
		/// Gets the default name.
		/// </summary>
		/// <returns></returns>
		/// <exception cref="System.InvalidOperationException"></exception>
		public string GetDefaultName()
		{
			// Name, names and position have no default value, so calling these before any data is
			// added throws InvalidOperationException.
			if (!HasData) { throw new InvalidOperationException(); }
			return GetLast().Name;
		}


		/// <summary>
		/// Gets the names.
		/// </summary>
		/// <value>The names.</value>
		/// <exception cref="System.InvalidOperationException"></exception>
		public string[] GetNames()
		{
			if (!HasData) { throw new InvalidOperationException(); }
			return GetLast().Names;
		}


		/// <summary>
		/// Gets the position.
		/// </summary>
		/// <returns></returns>
		/// <exception cref="System.InvalidOperationException"></exception>
		public byte GetPosition()
		{
			if (!HasData) { throw new InvalidOperationException(); }
			return GetLast().Position;
		}


		/// <summary>
		/// Determines whether the specified name is a valid name or not.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns><c>true</c> if the specified name is valid; otherwise, <c>false</c>.</returns>
		public bool IsValidName(string name)
		{
			// Remove " in strings
			if (name.StartsWith(@""""))
			{
				// Removes at most one quote from each end, so ""A"" becomes "A".
				name = name.Substring(1);
			}

			if (name.EndsWith(@""""))
			{
				// A lone " gets its opening quote removed first, which leaves an empty string
				// here, and the end check is then false.
				name = name.Substring(0, name.Length - 1);
			}

			// Matching ignores case and all spaces, so "Konto Nr" equals "kontonr". A null name
			// throws on StartsWith.
			string toCompare = name.ToLower().Replace(" ", "");

			return GetNames().Any(n => n.ToLower().Replace(" ","") == toCompare);
		}
		#endregion Methods **************************************************
	}
}
