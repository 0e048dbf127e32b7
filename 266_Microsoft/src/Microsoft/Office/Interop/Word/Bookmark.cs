/*
 * Declares the COM interface for a Word bookmark with only its name (dispatch ID 0, also the
 * default member) and its Range, through which the export reaches the fields it fills.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
	[ComImport]
	[Guid("00020968-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	[DefaultMember("Name")]
	public interface Bookmark
	{
		[DispId(0)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(0)]
			get;
		}

		[DispId(1)]
		Range Range
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(1)]
			get;
		}
	}
}
