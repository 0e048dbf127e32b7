namespace BellaZo.IO.Datev.Lib
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using BellaZo.MelnoFen.Lib;


	/// <summary>
	/// Describes one importable or exportable list: its fields, date format and separators. Field
	/// positions must be unique within it.
	/// </summary>
	public sealed class DatevFormatSpecification
		: IdObject, IDatevFormatSpecification
	{
		#region Fields ******************************************************
		private readonly List<IDatevFieldSpecification> _fields = new List<IDatevFieldSpecification>();
		#endregion Fields ***************************************************


		#region Constructors ************************************************
		/// <summary>
		/// Initializes a new instance of the <see cref="DatevFormatSpecification" /> class.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <param name="formatType">The format of the Datev list.</param>
		/// <param name="dateFormat">The date format.</param>
		/// <param name="separatorDecimalPlaces">The decimal places separator.</param>
		/// <param name="separatorThousands">The thousands separator.</param>
		public DatevFormatSpecification(int id, FormatType formatType, string dateFormat, char separatorDecimalPlaces, char separatorThousands)
			: base()
		{
			// Set properties.
			Id = id;

			// Any format type not listed in AssignName makes the constructor throw
			// NotImplementedException.
			Name = AssignName(formatType);

			FormatType = formatType;
			DateFormat = dateFormat;
			SeparatorDecimalPlaces = separatorDecimalPlaces;
			SeparatorThousands = separatorThousands;
		}
		#endregion Constructors *********************************************


		#region Properties **************************************************
		/// <summary>
		/// Gets a value indicating whether this instance is use in import.
		/// </summary>
		/// <value><c>true</c> if this instance is use in import; otherwise, <c>false</c>.</value>
		public bool CanUseForImport { get { return FormatType.CanUseForImport(); } }


		/// <summary>
		/// The date format.
		/// </summary>
		public string DateFormat { get; }


		/// <summary>
		/// The type of this Datev list.
		/// </summary>
		public FormatType FormatType { get; }


		/// <summary>
		/// The name of this list.
		/// </summary>
		public string Name { get; }


		/// <summary>
		/// The number of required field specifications which must have a value.
		/// </summary>
		public int NumberOfRequiredFieldSpecifications { get { return GetRequiredFieldSpecifications().Count(); } }


		/// <summary>
		/// The separator of decimal places.
		/// </summary>
		public char SeparatorDecimalPlaces { get; }


		/// <summary>
		/// The separator of the fields.
		/// </summary>
		public char SeparatorFields { get { return ';'; } }


		/// <summary>
		/// The separator of thousands.
		/// </summary>
		public char SeparatorThousands { get; }
		#endregion Properties ***********************************************


		#region Methods *****************************************************
		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="System.String" /> that represents this instance.</returns>
		public override string ToString()
		{
			return Name;
		}
		#endregion Methods **************************************************


		#region IDatevFormatSpecification ===============================
		/// <summary>
		/// Adds the specified datev field specification.
		/// </summary>
		/// <param name="datevFieldSpecification">The datev field specification.</param>
		public void Add(IDatevFieldSpecification datevFieldSpecification)
		{
			// Check property values.
			Condition.ArgumentIsNotNull(datevFieldSpecification, nameof(datevFieldSpecification), String.Format(Properties.Resources.ExceptionMessageDatevFieldSpecificationRequired, "DatevFormatSpecification"));
			// Positions are read from each specification's latest data, so a specification with no
			// data makes this check throw InvalidOperationException.
			Condition.ArgumentIs(datevFieldSpecification, fs => _fields.None(f => f.GetPosition() == datevFieldSpecification.GetPosition()), nameof(datevFieldSpecification), String.Format(Properties.Resources.ExceptionMessagePositionNotUnique, "DatevFormatSpecification", Properties.Resources.CaptionDatevFieldSpezification));

			_fields.Add(datevFieldSpecification);
		}


		/// <summary>
		/// Gets the specification for the specified Datev field.
		/// </summary>
		/// <param name="datevfield">The datev values field.</param>
		/// <returns></returns>
		public IDatevFieldSpecification GetFieldSpecification(DatevField datevfield)
		{
			// An unknown field fails the range check here, before First is reached, and the
			// field's display name is used in the message.
			Condition.ArgumentIsInRangeIf(datevfield, df => _fields.Any(fs => fs.DatevField == datevfield), nameof(datevfield), datevfield.ToDisplayName());

			return _fields.First(fs => fs.DatevField == datevfield);
		}


		/// <summary>
		/// Gets the specification for the specified Datev names.
		/// </summary>
		/// <param name="name">The datev field name.</param>
		/// <returns></returns>
		public IDatevFieldSpecification GetFieldSpecification(string name)
		{
			// Unlike the DatevField overload, this returns null when no name matches.
			return GetFieldSpecifications().FirstOrDefault(fs => fs.IsValidName(name));
		}


		/// <summary>
		/// Gets the field specifications.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<IDatevFieldSpecification> GetFieldSpecifications()
		{
			// Ordering by position again calls GetPosition, so every stored specification must
			// have data when it is enumerated.
			return _fields.OrderBy(field => field.GetPosition());
		}


		/// <summary>
		/// Gets the required field specifications.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<IDatevFieldSpecification> GetRequiredFieldSpecifications()
		{
			return GetFieldSpecifications().Where(fs => fs.IsRequired);
		}


		/// <summary>
		/// Determines whether a specification for the specified Datev name is available or not.
		/// </summary>
		/// <param name="name">The names.</param>
		/// <returns><c>true</c> if a specification is available for the specified Datev field.; otherwise, <c>false</c>.</returns>
		public bool HasFieldSpecification(string name)
		{
			return GetFieldSpecifications().Any(fs => fs.IsValidName(name));
		}


		/// <summary>
		/// Determines whether a specification for the specified Datev field is available or not.
		/// </summary>
		/// <param name="datevField">The datev field.</param>
		/// <returns><c>true</c> if a specification is available for the specified Datev field.; otherwise, <c>false</c>.</returns>
		public bool HasFieldSpecification(DatevField datevField)
		{
			return GetFieldSpecifications().Any(fs=>fs.DatevField == datevField);
		}


		/// <summary>
		/// Determines whether specifications for the specified Datev fields are available or not.
		/// </summary>
		/// <param name="datevFields">The datev fields.</param>
		/// <returns><c>true</c> if all specifications are available for the specified Datev fields.; otherwise, <c>false</c>.</returns>
		public bool HasFieldSpecifications(IEnumerable<DatevField> datevFields)
		{
			// Check property values.
			return datevFields.All(HasFieldSpecification);
		}


		/// <summary>
		/// Gets the name string.
		/// </summary>
		/// <returns></returns>
		public string ToStringLong()
		{
			// This prepends the resource caption to Name, for example "<caption> <name>".
			return Properties.Resources.CaptionFormatSpecification + " " + this.ToString();
		}
		#endregion IDatevFormatSpecification ============================


		#region Helpers *****************************************************
		/// <summary>
		/// Assigns the name according to the specified format type.
		/// </summary>
		/// <param name="formatType">The type of the format.</param>
		/// <returns></returns>
		/// <exception cref="NotImplementedException"></exception>
		private static string AssignName(FormatType formatType)
		{
			// The displayed name comes from resources and depends only on the format type.
			switch (formatType)
			{
				case FormatType.ImpersonalAccounts:
					return Properties.Resources.CaptionFormatSpecificationImpersonalAccounts;

				case FormatType.PersonalAccounts:
					return Properties.Resources.CaptionFormatSpecificationPersonalAccounts;

				case FormatType.BookStack:
					return Properties.Resources.CaptionFormatSpecificationBookStack;

				case FormatType.Balances:
					return Properties.Resources.CaptionFormatSpecificationBalances;

				default: throw new NotImplementedException();
			}
		}
		#endregion Helpers **************************************************
	}
}
