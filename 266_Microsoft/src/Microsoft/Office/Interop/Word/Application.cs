using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// Embedded type for Word's application object, declaring only the document collection and
	/// the visibility the export uses.
	/// </summary>
	[ComImport]
	[Guid("00020970-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface Application
	{
		[DispId(6)]
		Documents Documents
		{
			[DispId(6)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(23)]
		bool Visible
		{
			[DispId(23)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(23)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}
	}
}
