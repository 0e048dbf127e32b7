namespace BellaZo.IO.Datev.Lib
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using BellaZo.MelnoFen.Lib;


	/// <summary>
	/// A user-defined format: a set of field mappings over one format specification, with versioned
	/// number, name and description data.
	/// </summary>
	public class DatevFormat
		: VersionedDataObject<IDatevFormatData>, IDatevFormat
	{
		#region Fields ******************************************************
		/// <summary>
		/// Deleted mappings stay in this list. Every lookup goes through GetAvailableFieldMappings,
		/// which filters them out.
		/// </summary>
		private readonly List<IDatevFormatFieldMapping> _mappings = new List<IDatevFormatFieldMapping>();
		#endregion Fields ***************************************************


		#region Constructors ************************************************
		/// <summary>
		/// Initializes a new instance of the <see cref="DatevFormat"/> class.
		/// </summary>
		/// <param name="datevFormatSpecification">The Datev specification</param>
		/// <exception cref="ArgumentNullException">Specification must not be null.</exception>
		public DatevFormat(IDatevFormatSpecification datevFormatSpecification)
		: base()
		{
			// Check property values.
			Condition.ArgumentIsNotNull(datevFormatSpecification, nameof(datevFormatSpecification), String.Format(Properties.Resources.ExceptionMessageDatevFormatSpecificationRequired, "DatevFormat"));

			DatevFormatSpecification = datevFormatSpecification;
		}
		#endregion Constructors *********************************************


		#region Properties **************************************************
		/// <summary>
		/// The datev format specification.
		/// </summary>
		public IDatevFormatSpecification DatevFormatSpecification { get; }
		#endregion Properties ***********************************************



		#region Methods *****************************************************
		/// <summary>
		/// Adds the specified datev value.
		/// </summary>
		/// <param name="datevFormatFieldMapping">The datev format field mapping.</param>
		public void Add(IDatevFormatFieldMapping datevFormatFieldMapping)
		{
			// Check property values.
			Condition.ArgumentIsNotNull(datevFormatFieldMapping, nameof(datevFormatFieldMapping), string.Format(Properties.Resources.ExceptionMessageAddFieldMappingIsNull, nameof(DatevFormat)));
			// A mapping is accepted only if it was built for this exact format instance. Reference
			// equality is used unless the format overrides ==.
			Condition.ArgumentIs(datevFormatFieldMapping, m => m.DatevFormat == this, nameof(datevFormatFieldMapping), String.Format(Properties.Resources.ExceptionMessageAddFieldMappingInvalidDatevFormat, "DatevFormat"));
			// Position uniqueness also counts deleted mappings, so a deleted mapping still blocks
			// its position from being reused.
			Condition.ArgumentIs(datevFormatFieldMapping, toAdd => _mappings.None(m => m.Position == toAdd.Position), nameof(datevFormatFieldMapping), String.Format(Properties.Resources.ExceptionMessagePositionNotUnique, "DatevFormat", Properties.Resources.CaptionDatevFieldMapping));

			_mappings.Add(datevFormatFieldMapping);
		}


		/// <summary>
		/// Gets the available FieldMappings.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<IDatevFormatFieldMapping> GetAvailableFieldMappings()
		{
			// Results are ordered by position, so the First calls below return the
			// lowest-positioned match when a field is mapped more than once.
			return _mappings.Where(mapping => !mapping.IsDeleted).OrderBy(mapping => mapping.Position);
		}


		/// <summary>
		/// Gets the datev field mapping for the specified Datev field.
		/// </summary>
		/// <param name="datevField">The datev field.</param>
		/// <returns></returns>
		public IDatevFormatFieldMapping GetFieldMapping(DatevField datevField)
		{
			// The check and the lookup use the same filter, so First cannot throw after the
			// argument check has passed.
			Condition.ArgumentIs(datevField, GetHasFieldMapping, nameof(datevField), String.Format(Properties.Resources.ExceptionMessageDatevFieldSpecificationNotFound, "DatevFormat"));

			return GetAvailableFieldMappings().First(m => m.DatevFieldSpecification.DatevField == datevField);
		}


		/// <summary>
		/// Gets the datev field mapping for the specified Datev field.
		/// </summary>
		/// <param name="datevField">The datev field.</param>
		/// <param name="startPosition">The start position.</param>
		/// <returns></returns>
		public IDatevFormatFieldMapping GetFieldMapping(DatevField datevField, byte startPosition)
		{
			// Byte.MaxValue as the upper bound means any position from startPosition upward
			// matches.
			return GetFieldMapping(datevField, startPosition, Byte.MaxValue);
		}


		/// <summary>
		/// Gets the datev field mapping for the specified Datev field.
		/// </summary>
		/// <param name="datevField">The datev field.</param>
		/// <param name="startPosition">The start position.</param>
		/// <param name="maxPosition">The maximum position.</param>
		/// <returns></returns>
		public IDatevFormatFieldMapping GetFieldMapping(DatevField datevField, byte startPosition, byte maxPosition)
		{
			// Both bounds are inclusive. With start 10 and max 12, positions 10, 11 and 12 match.
			Condition.ArgumentIs(datevField, df => GetHasFieldMapping(df, startPosition, maxPosition), nameof(datevField), String.Format(Properties.Resources.ExceptionMessageDatevFieldSpecificationNotFound, "DatevFormat"));

			return GetAvailableFieldMappings().First(m => m.DatevFieldSpecification.DatevField == datevField && m.Position >= startPosition && m.Position <= maxPosition);
		}


		/// <summary>
		/// Gets the datev field mapping for the specified name.
		/// </summary>
		/// <param name="fieldName">The Datev fields name.</param>
		/// <returns></returns>
		public IDatevFormatFieldMapping GetFieldMapping(string fieldName)
		{
			Condition.ArgumentIs(fieldName, GetHasFieldMapping, nameof(fieldName), String.Format(Properties.Resources.ExceptionMessageDatevFieldSpecificationNotFound, "DatevFormat"));

			// Names are matched the way IsValidName matches them: surrounding quotes are stripped,
			// case is ignored and spaces are ignored.
			return GetAvailableFieldMappings().First(m => m.DatevFieldSpecification.IsValidName(fieldName));
		}


		/// <summary>
		/// Determines whether a specification for the specified Datev field is available or not.
		/// </summary>
		/// <param name="datevField">The datev field.</param>
		/// <returns><c>true</c> if a specification is available for the specified Datev field.; otherwise, <c>false</c>.</returns>
		public bool GetHasFieldMapping(DatevField datevField)
		{
			return GetAvailableFieldMappings().Any(m => m.DatevFieldSpecification.DatevField == datevField);
		}


		/// <summary>
		/// Determines whether a specification for the specified Datev field is available or not.
		/// </summary>
		/// <param name="datevField">The datev field.</param>
		/// <param name="startPosition">The start position.</param>
		/// <returns><c>true</c> if a specification is available for the specified Datev field.; otherwise, <c>false</c>.</returns>
		public bool GetHasFieldMapping(DatevField datevField, byte startPosition)
		{
			return GetHasFieldMapping(datevField, startPosition, Byte.MaxValue);
		}


		/// <summary>
		/// Determines whether a specification for the specified Datev field is available or not.
		/// </summary>
		/// <param name="datevField">The datev field.</param>
		/// <param name="startPosition">The start position.</param>
		/// <param name="maxPosition">The maximum position.</param>
		/// <returns><c>true</c> if a specification is available for the specified Datev field.; otherwise, <c>false</c>.</returns>
		public bool GetHasFieldMapping(DatevField datevField, byte startPosition, byte maxPosition)
		{
			return GetAvailableFieldMappings().Any(m => m.DatevFieldSpecification.DatevField == datevField && m.Position >= startPosition && m.Position <= maxPosition);
		}


		/// <summary>
		/// Determines whether a mapping for the specified Datev field name is available or not.
		/// </summary>
		/// <param name="fieldName">The Datev fields name.</param>
		/// <returns><c>true</c> if a mapping is available for the specified name; otherwise, <c>false</c>.</returns>
		public bool GetHasFieldMapping(string fieldName)
		{
			return GetAvailableFieldMappings().Any(fm => fm.DatevFieldSpecification.IsValidName(fieldName));
		}
		#endregion Methods **************************************************


		#region INumberNameDescription ==================================
		/// <summary>
		/// The number of this entity.
		/// </summary>
		public string Number
		{
			get
			{
				// Before any data has been added, Number, Name and Description return empty
				// strings instead of throwing.
				if (!HasData) { return String.Empty; }
				return GetLast().Number;
			}
		}


		/// <summary>
		/// The name of this entity.
		/// </summary>
		public string Name
		{
			get
			{
				if (!HasData) { return String.Empty; }
				return GetLast().Name;
			}
		}


		/// <summary>
		/// A description of this entity.
		/// </summary>
		public string Description
		{
			get
			{
				if (!HasData) { return String.Empty; }
				return GetLast().Description;
			}
		}
		#endregion INumberNameDescription ===============================
	}
}
