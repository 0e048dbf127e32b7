/*
 * Edit state of a control: a modified flag, whether it can be saved and why not, and a reset.
 */
namespace BellaZo.GARVALIA.Lib
{
	public interface IControlStandard
	{
		bool Modified { get; }

		bool Savable { get; }
		
		string StatusNotSavable { get; }
		
		void Clear();
	}
}
