/*
 * Declares the COM collection of a document's bookmarks. Its only member, GetEnumerator at
 * dispatch ID -4, is marshaled from the COM enumerator so the export can walk bookmarks with
 * foreach.
 */
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
	[ComImport]
	[Guid("00020967-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	[DefaultMember("Item")]
	public interface Bookmarks : IEnumerable
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[DispId(-4)]
		new IEnumerator GetEnumerator();
	}
}
