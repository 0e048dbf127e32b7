namespace BellaZo.IO.Datev.Lib
{
	using System;

	using BellaZo.MelnoFen.Lib;


	/// <summary>
	/// Versioned number, name and description data for a DatevFormat, always tied to its format.
	/// </summary>
	public class DatevFormatData
		: NumberNameDescriptionData, IDatevFormatData
	{
		#region Constructors ************************************************
		/// <summary>
		/// Initializes a new instance of the <see cref="DatevFormatData"/> class.
		/// </summary>
		/// <param name="datevFormat">The datev format.</param>
		/// <param name="number">The number of this entity.</param>
		/// <param name="name">The name of this entity.</param>
		/// <param name="description">A description of this entity.</param>
		public DatevFormatData(IDatevFormat datevFormat, string number, string name, string description)
			: base(number, name, description, true, true)
		{
			// The format is checked after the base constructor has already run with the text
			// values.
			if (datevFormat is null)
			{
				throw new ArgumentNullException(nameof(datevFormat), String.Format(Properties.Resources.ExceptionMessageDatevFormatRequired, nameof(DatevFormatData)));
			}

			// Set properties.
			DatevFormat = datevFormat;
		}
		#endregion Constructors *********************************************


		#region Properties **************************************************
		/// <summary>
		/// Gets the datev format.
		/// </summary>
		/// <value>
		/// The datev format.
		/// </value>
		public IDatevFormat DatevFormat { get; private set; }
		#endregion Properties ***********************************************
	}
}
