namespace BellaZo.IO.Datev.Lib
{
	using System;

	using BellaZo.MelnoFen.Lib;


	/// <summary>
	/// Links one field specification to a column position within one format. The pair of format and
	/// position must be unique, and DatevFormat.Add enforces this.
	/// </summary>
	public class DatevFormatFieldMapping
		: UserDeletableObject, IDatevFormatFieldMapping

	{
		#region Constructors ************************************************
		/// <summary>
		/// Initializes a new instance of the <see cref="DatevFormatFieldMapping"/> class.
		/// </summary>
		/// <param name="datevFormat">The datev format</param>
		/// <param name="datevFieldSpecification">The datev field specification.</param>
		/// <param name="position">The position.</param>
		/// <exception cref="ArgumentNullException">
		/// datevFormat
		/// or
		/// datevFieldSpecification
		/// </exception>
		public DatevFormatFieldMapping(IDatevFormat datevFormat, IDatevFieldSpecification datevFieldSpecification, byte position)
		{
			// Both references are required because DatevFormat.Add checks the format's identity
			// and the lookups read the specification's DatevField.
			if (datevFormat is null)
			{
				throw new ArgumentNullException(nameof(datevFormat), String.Format(Properties.Resources.ExceptionMessageDatevFormatRequired, "DatevFormatFieldMapping"));
			}

			if (datevFieldSpecification is null)
			{
				throw new ArgumentNullException(nameof(datevFieldSpecification), String.Format(Properties.Resources.ExceptionMessageDatevFieldSpecificationRequired, "DatevFormatFieldMapping"));
			}

			// Set properties.
			DatevFormat = datevFormat;
			DatevFieldSpecification = datevFieldSpecification;
			// This position is independent of the specification's own position, so a format may
			// place a field in a different column than the specification does.
			Position = position;
		}
		#endregion Constructors *********************************************


		#region Properties **************************************************
		/// <summary>
		/// The datev field specification
		/// </summary>
		public IDatevFieldSpecification DatevFieldSpecification { get; private set; }


		/// <summary>
		/// The datev format
		/// </summary>
		public IDatevFormat DatevFormat { get; private set; }


		/// <summary>
		/// Position of the field
		/// </summary>
		public byte Position { get; private set; }
		#endregion Properties ***********************************************
	}
}
