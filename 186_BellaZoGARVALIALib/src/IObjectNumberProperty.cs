/*
 * Exposes one read-only number, held as text, for an object.
 */
namespace BellaZo.GARVALIA.Lib
{
	public interface IObjectNumberProperty
	{
		/// Nummer.
		string Number { get; }
	}
}
