using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// Embedded type for a Word document, declaring only its bookmarks and its fields.
	/// </summary>
	[ComImport]
	[Guid("0002096B-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface Document
	{
		[DispId(4)]
		Bookmarks Bookmarks
		{
			[DispId(4)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(20)]
		Fields Fields
		{
			[DispId(20)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
