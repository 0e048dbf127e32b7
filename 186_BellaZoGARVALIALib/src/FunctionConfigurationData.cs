/*
 * Holds one name of a function configuration, tied to its owning configuration.
 */
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
	/// <summary>
	/// One version of a function configuration's name.
	/// </summary>
	public class FunctionConfigurationData : UserCreatedObject
	{
		public FunctionConfigurationData(IFunctionConfiguration functionConfiguration, string name)
		{
			// Only the configuration must be non-null. The name is stored as given and is also the
			// ToString text.
			Condition.ArgumentIsNotNull(functionConfiguration, nameof(functionConfiguration));
			FunctionConfiguration = functionConfiguration;
			Name = name;
		}

		public IFunctionConfiguration FunctionConfiguration { get; }

		public string Name { get; }

		public override string ToString() => Name;
	}
}
