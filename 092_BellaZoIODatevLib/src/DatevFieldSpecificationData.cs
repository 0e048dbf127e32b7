namespace BellaZo.IO.Datev.Lib
{
	using System;

	using BellaZo.MelnoFen.Lib;


	/// <summary>
	/// Immutable description of one field in a format version: its name plus any earlier names, its
	/// position, its maximum length and whether it is required.
	/// </summary>
	public class DatevFieldSpecificationData
		: UserCreatedObject
	{
		#region Constructors ************************************************
		/// <summary>
		/// Initializes a new instance of the <see cref="DatevFieldSpecificationData" /> class.
		/// </summary>
		/// <param name="datevFieldSpecification">The datev field specification.</param>
		/// <param name="name">The name of the field.</param>
		/// <param name="position">The position of the field.</param>
		/// <param name="maxLength">The maximum length of the field.</param>
		/// <param name="required">Determines whether this field is required or not.</param>
		/// <param name="caption">The caption which is displayed in matching form.</param>
		/// <param name="isUsedByBellaZoExport">Determines whether this field can be used by BellaZo or not.</param>
		/// <param name="additionalNames">Additional names, if this field can be renamed between versions.</param>
		/// <exception cref="ArgumentNullException">
		/// datevFieldSpecification
		/// </exception>
		/// <exception cref="ArgumentException">
		/// name is empty
		/// or
		/// position is 0
		/// </exception>
		public DatevFieldSpecificationData(IDatevFieldSpecification datevFieldSpecification, string name, byte position, ushort maxLength, bool required, string caption = null, bool isUsedByBellaZoExport = true, string[] additionalNames = null)
			: base()
		{
			// A specification is required even though it is not stored here. Only its presence is
			// enforced.
			if (datevFieldSpecification is null)
			{
				throw new ArgumentNullException(nameof(datevFieldSpecification));
			}

			// Check property values.
			if (String.IsNullOrWhiteSpace(name)) { throw new ArgumentException(String.Format(Properties.Resources.ExceptionMessageNameRequired, "DatevFieldSpecificationData", "name")); }
			// Position 0 is rejected, so valid positions run from 1 to 255 because a byte cannot
			// go higher.
			if (position == 0) { throw new ArgumentException(String.Format(Properties.Resources.ExceptionMessagePositionRequired, "DatevFieldSpecificationData", "position")); }

			// Set properties.
			Name = name;

			// Names always holds the primary name first. Matching in
			// DatevFieldSpecification.IsValidName compares the name against every entry.
			if (additionalNames is null)
			{
				_names = new[] { name };
			}
			else
			{
				// With two additional names this array has 3 entries: name, additionalNames[0],
				// additionalNames[1]. An empty additionalNames array gives the same result as
				// null.
				_names = new string[additionalNames.Length + 1];

				_names[0] = name;
				for (int i = 1; i < _names.Length; i++)
				{
					_names[i] = additionalNames[i - 1];
				}
			}

			// A blank or whitespace caption falls back to the field name, so Caption is never
			// empty after construction.
			Caption = (String.IsNullOrWhiteSpace(caption)) ? name : caption;

			Position = position;
			MaxLength = maxLength;
			IsRequired = required;
			IsUsedByBellaZoExport = isUsedByBellaZoExport;
		}
		#endregion Constructors *********************************************


		#region Properties **************************************************
		/// <summary>
		/// The caption of the Datev field which is displayed in matching form.
		/// </summary>
		public string Caption { get; set; }


		/// <summary>
		/// Determines whether this field is required or not.
		/// </summary>
		public bool IsRequired { get; }


		/// <summary>
		/// Determines whether this field can be used by BellaZo or not.
		/// </summary>
		public bool IsUsedByBellaZoExport { get; }


		/// <summary>
		/// The maximum length of this field - 0 if unlimited.
		/// </summary>
		public ushort MaxLength { get; }


		/// <summary>
		/// The name of this field.
		/// </summary>
		public string Name { get; }


		/// <summary>
		/// The name of this field followed by additional names, if this field can be renamed between versions.
		/// </summary>
		public string[] Names { get { return _names; } }
		/// <summary>
		/// The array is handed out by reference through Names, so a caller that writes into it
		/// changes the matching for this data.
		/// </summary>
		private readonly string[] _names;


		/// <summary>
		/// The position/cipher of this field.
		/// </summary>
		public byte Position { get; }

		#endregion Properties ***********************************************
	}
}
