/*
 * Exposes one read-only description text for an object.
 */
namespace BellaZo.GARVALIA.Lib
{
	public interface IObjectDescriptionProperty
	{
		/// Beschreibung.
		string Description { get; }
	}
}
