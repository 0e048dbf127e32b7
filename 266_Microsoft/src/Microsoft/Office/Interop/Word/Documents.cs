/*
 * Declares the COM collection of Word documents with only its Add method. The export calls Add
 * with the template path as the first argument and Missing.Value for the other three optional
 * arguments, and gets back a Document.
 */
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
	[ComImport]
	[Guid("0002096C-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	[DefaultMember("Item")]
	public interface Documents : IEnumerable
	{
		[DispId(14)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Document Add([Optional][MarshalAs(UnmanagedType.Struct)][In] ref object Template, [Optional][MarshalAs(UnmanagedType.Struct)][In] ref object NewTemplate, [Optional][MarshalAs(UnmanagedType.Struct)][In] ref object DocumentType, [Optional][MarshalAs(UnmanagedType.Struct)][In] ref object Visible);
	}
}
