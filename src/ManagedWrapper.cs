/*
 * Wraps two Module calls so that each returns an int status instead of throwing; on an exception,
 * its message goes to the console and 0 is returned.
 */
using System;

namespace BelbeTia.CALTATO
{
    public class ManagedWrapper
    {
        public static int minitialize()
        {
            int ret = 1;
            try
            {
                ret = Module.__crt_dll_initialize();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                // 0 marks failure here, while on success the value Module returned is passed
                // through unchanged.
                ret = 0;
            }
            return ret;
        }

        public static int mterminate()
        {
            int ret = 1;
            try
            {
                ret = Module.__crt_dll_terminate();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                ret = 0;
            }
            return ret;
        }
    }
}
