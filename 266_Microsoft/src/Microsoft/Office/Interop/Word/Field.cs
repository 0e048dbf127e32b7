/*
 * Declares the COM interface for a Word field with two read-write Range properties: Code at
 * dispatch ID 0, which is also the default member, and Result at ID 4. The export sets Result's
 * text to fill a bookmark and calls Calculate on Result for every field.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
	[ComImport]
	[Guid("0002092F-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	[DefaultMember("Code")]
	public interface Field
	{
		[DispId(0)]
		Range Code
		{
			[DispId(0)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[DispId(0)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		[DispId(4)]
		Range Result
		{
			[DispId(4)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[DispId(4)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}
	}
}
