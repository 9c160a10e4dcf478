// Stand-in for Module, the start and end of the native runtime behind GPConn, which the real
// GPUnmanaged build provides: it loads and frees the GPUnmanaged library that GPConn calls.
using System;
using System.Runtime.InteropServices;

namespace BelbeTia.CALTATO
{
    internal static class Module
    {
        private static IntPtr library;

        public static int __crt_dll_initialize()
        {
            library = NativeLibrary.Load("GPUnmanaged", typeof(Module).Assembly, null);
            return 1;
        }

        public static int __crt_dll_terminate()
        {
            if (library == IntPtr.Zero)
            {
                throw new InvalidOperationException("The native runtime is not initialized.");
            }
            NativeLibrary.Free(library);
            library = IntPtr.Zero;
            return 1;
        }
    }
}
