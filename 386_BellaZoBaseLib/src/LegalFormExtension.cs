/*
 * Converts between LegalForm values and their short display names from the resource file, in both
 * directions. ToNumber maps an enum value to its resource string; ToLegalForm reads an object's
 * Number and compares it with the same strings. A value with no mapping throws
 * NotImplementedException either way, so a new LegalForm member needs a case in both methods.
 */
using System;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	public static class LegalFormExtension
	{
		public static string ToNumber(this LegalForm legalForm)
		{
			switch (legalForm)
			{
				case LegalForm.GmbH: 
					return Properties.Resources.DisplayNameShortLegalFormGmbH;					   

				case LegalForm.AG: 
					return Properties.Resources.DisplayNameShortLegalFormAG;						  

				case LegalForm.KG: 
					return Properties.Resources.DisplayNameShortLegalFormKG;						  

				case LegalForm.OHG: 
					return Properties.Resources.DisplayNameShortLegalFormOHG;						   

				case LegalForm.eK: 
					return Properties.Resources.DisplayNameShortLegalFormSoleTrader;					 

				case LegalForm.eV: 
					return Properties.Resources.DisplayNameShortLegalForm_eV;						  

				case LegalForm.gGmbH: 
					return Properties.Resources.DisplayNameShortLegalForm_gGmbH;					   

				case LegalForm.Other: 
					return Properties.Resources.DisplayNameShortLegalFormOther;						
			}

			throw new NotImplementedException("legalForm");
		}

		public static LegalForm ToLegalForm(this INumberNameDescriptionObject @object)
		{
			string value = @object.GetIfNotNull(o => o.Number, string.Empty);
			// Comparison is exact and case-sensitive; if two resource strings were equal, the
			// first matching check wins.
			if (value == Properties.Resources.DisplayNameShortLegalFormGmbH) return LegalForm.GmbH;
			if (value == Properties.Resources.DisplayNameShortLegalFormAG) return LegalForm.AG;
			if (value == Properties.Resources.DisplayNameShortLegalFormKG) return LegalForm.KG;
			if (value == Properties.Resources.DisplayNameShortLegalFormOHG) return LegalForm.OHG;
			if (value == Properties.Resources.DisplayNameShortLegalFormSoleTrader) return LegalForm.eK;
			if (value == Properties.Resources.DisplayNameShortLegalForm_eV) return LegalForm.eV;
			if (value == Properties.Resources.DisplayNameShortLegalForm_gGmbH) return LegalForm.gGmbH;
			if (value == Properties.Resources.DisplayNameShortLegalFormOther) return LegalForm.Other;
			
			throw new NotImplementedException();
		}
							 
	}
}
