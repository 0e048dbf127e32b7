// Stand-in for Word's registration as a COM server under Mono, written for this project: the
// native ole32 stand-in (stubs/ole32) calls CreateInstance when a program creates a COM class.
// Only Word's application class (its CLSID, which 266 names) is known here.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public static class ComServer
    {
        private static readonly Guid _WordApplication = new Guid("000209FF-0000-0000-C000-000000000046");

        public static IntPtr CreateInstance(Guid clsid, Guid iid)
        {
            if (clsid != _WordApplication)
            {
                return IntPtr.Zero;
            }

            var unknown = Marshal.GetIUnknownForObject(new ApplicationClass());
            try
            {
                IntPtr result;
                return Marshal.QueryInterface(unknown, ref iid, out result) == 0 ? result : IntPtr.Zero;
            }
            finally
            {
                Marshal.Release(unknown);
            }
        }
    }
}
