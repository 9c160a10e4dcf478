using System;

namespace BelbeTia.CALTATO
{
    /// <summary>
    /// Thrown by the GPConn wrappers for any result other than GP_NO_ERROR; the message is the
    /// result's name, for example "GP_PARAMETER_ERROR".
    /// </summary>
    public class GPException : Exception
    {
        public GPException(GPResult result) : base(result.ToString())
        {
        }
    }
}
