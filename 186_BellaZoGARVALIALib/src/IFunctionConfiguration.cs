using System.ComponentModel.DataAnnotations;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using Resources = BellaZo.GARVALIA.Lib.Properties.Resources;

namespace BellaZo.GARVALIA.Lib
{
	/// <summary>
	/// Configuration that binds a value-change function to an account configuration and a working
	/// plugin.
	/// </summary>
	public interface IFunctionConfiguration : IVersionedDataObject<FunctionConfigurationData>, IUserDeletableObject
	{
		/// Konto für Zinstilgungspläne.
		/// Hiernach sind die Konfigurationen für periodische Verpflichtungen und eigene Verpflichtungen zu filtern.
		IAccountConfiguration AccountConfiguration { get; }


        /// Gibt an, ob die Angabe eines festen Perioden zwingend erforderlich ist.
        bool IsFixedPeriodRequired { get; }
		
		/// Gibt an, ob die Methode periodisch funktioniert.
		bool IsPeriodicalWorking { get; }
		
		/// Plugin-Kennung. Der Wert ist leer, wenn die Konfiguration als fehlerhaft eingestuft wird.
		string PluginId { get; }

        /// Krückenfunktion bis zur Umstellung auf <see cref="IPluginWorkingFunction"/>
        [Display(Name = nameof(Resources.DisplayNameFunctionConfigurationName),
            ResourceType = typeof(Resources))]
        string Name { get; }

		/// <summary>
		/// Name qualified so that configurations sharing the same Name can be told apart.
		/// </summary>
		string NameQualified { get; }
		
		/// Umsetzung der Wertänderungsfunktion.
		IPluginWorkingFunction WorkingFunction { get; }
	}
}
