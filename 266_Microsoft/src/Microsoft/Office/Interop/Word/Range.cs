/*
 * Declares the COM interface for a span of document text. Text is the default member, read and
 * written as a BSTR, Fields gives the fields inside the span, and Calculate is what the export
 * calls to refresh each field result.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
	[ComImport]
	[DefaultMember("Text")]
	[Guid("0002095E-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface Range
	{
		[DispId(0)]
		string Text
		{
			[DispId(0)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(0)]
			[param: In]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(64)]
		Fields Fields
		{
			[DispId(64)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(172)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		float Calculate();
	}
}
