/*
 * Wraps a native connection object from the GPUnmanaged library in the GPConn class and mirrors
 * its constants as enums. The constructor allocates a pointer-sized slot for the native handle,
 * takes a GCHandle to itself and registers one static handler per global callback kind, with that
 * handle as the callback parameter. When the native side calls a handler, the handler turns the
 * parameter back into the GPConn, copies the argument struct into managed form and invokes the
 * matching delegate field if one is set. Most instance methods forward to one native function and
 * turn any result other than GP_NO_ERROR into a GPException. Destroy tears down the native object
 * and frees both the slot and the handle.
 */
using System;
using System.Runtime.InteropServices;

namespace BelbeTia.CALTATO
{
    /// <summary>
    /// Pairs a path with a file name; the constructor stores both exactly as given, with no checks.
    /// </summary>
    public class SendFileInfo
    {
        public string path, filename;
        public SendFileInfo(string path, string filename)
        {
            this.path = path;
            this.filename = filename;
        }
    }
    
    /// <summary>
    /// Owns the native connection slot and the GCHandle, so it must be disposed or destroyed to
    /// release them. Every native call receives the slot pointer rather than the handle value,
    /// which lets the native side fill in or replace the handle in place.
    /// </summary>
    public class GPConn : System.IDisposable
    {
        /* Public Callback declarations */
        public GPErrorCB errorCallback;
        /// <summary>
        /// The native handlers test each of these fields for null before invoking it, so leaving
        /// one unset simply drops that kind of event.
        /// </summary>
        public GPBuddyRequestCB buddyRequestCallback;
        public GPBuddyStatusCB buddyStatusCallback;
        public GPBuddyUtmCB buddyUtmCallback;
        public GPBuddyMessageCB buddyMessageCallback;
        public GPBuddyAuthCB buddyAuthCallback;
        public GPGameInviteCB gameInviteCallback;
        public GPTransferCB transferCallback;
        public GPConnectedCB connectedCallback;
        public GPGetInfoCB getInfoCallback;
        public GPCheckUserCB checkUserCallback;
        public GPNewUserCB newUserCallback;
        public GPSuggestNickCB suggestNickCallback;
        public GPRegisterUniqueNickCB registerUniqueNickCallback;
        public GPNewProfileCB newProfileCallback;
        public GPDeleteProfileCB deleteProfileCallback;
        public GPProfileSearchCB profileSearchCallback;
        public GPValidEmailCB validEmailCallback;
        public GPGetUserNicksCB getUserNicksCallback;
        public GPFindPlayersCB findPlayersCallback;
        public GPReverseBuddiesCB reverseBuddiesCallback;
        public GPProfileBuddyListCB profileBuddyListCallback;


        /* Exported from GPUnmanaged*/       
        private unsafe IntPtr* conn;
        /// <summary>
        /// Allocated in the constructor and freed in Destroy. Its IntPtr form is the param that
        /// every registered native handler receives, and the handlers use it to find this instance
        /// again.
        /// </summary>
        private GCHandle handle;
        public unsafe _SendFileNative* sendFiles;
        public int numSendFiles;
        #region GP Externals
        /// <summary>
        /// Every import uses the Cdecl convention and takes the connection slot pointer first. Most
        /// return an int that the wrappers below cast to GPResult.
        /// </summary>
        [DllImport("GPUnmanaged", CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern void gpDestroy(IntPtr* conn);

        [DllImport("GPUnmanaged", CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int gpEnable(IntPtr* conn, int state);

        [DllImport("GPUnmanaged", CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int gpDisable(IntPtr* conn, int state);

        [DllImport("GPUnmanaged", CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int gpProcess(IntPtr* conn);

        [DllImport("GPUnmanaged", CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern void gpDisconnect(IntPtr* conn);

        [DllImport("GPUnmanaged", CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int gpSetInfod(IntPtr* conn, int info, int day, int month, int year);

        [DllImport("GPUnmanaged", CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int gpSetInfoi(IntPtr* conn, int info, int value);

        [DllImport("GPUnmanaged", CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int gpSetInfoMask(IntPtr* conn, int mask);

        [DllImport("GPUnmanaged", CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int gpAuthBuddyRequest(IntPtr* conn, int profile);

        [DllImport("GPUnmanaged", CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int gpDenyBuddyRequest(IntPtr* conn, int profile);

        [DllImport("GPUnmanaged", CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int gpDeleteBuddy(IntPtr* conn, int profile);

        /// <summary>
        /// The count is written through the caller's pointer, not returned; the return value is a
        /// result code.
        /// </summary>
        [DllImport("GPUnmanaged", CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int gpGetNumBuddies(IntPtr* conn,int* numBuddies);

        [DllImport("GPUnmanaged", CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int gpIsBuddy(IntPtr* conn, int profile);

        [DllImport("GPUnmanaged", CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int gpIsBuddyConnectionOpen(IntPtr* conn, int profile);

        [DllImport("GPUnmanaged", CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int gpRevokeBuddyAuthorization(IntPtr* conn, int profile);

        [DllImport("GPUnmanaged", CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int gpFreeTransfer(IntPtr* conn, int transfer);

        [DllImport("GPUnmanaged", CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int gpSkipFile(IntPtr* conn, int transfer, int index);    

        /// <summary>
        /// The callback kind is the array index used in the constructor, and param comes back
        /// unchanged as the third argument of the handler.
        /// </summary>
        [DllImport("GPUnmanaged", CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int gpSetCallback(IntPtr* conn, int callback, GPNativeCB func, IntPtr param);
        #endregion

        #region Native callbacks
        /// <summary>
        /// The native form of every callback: param is the GCHandle of the GPConn that registered it,
        /// and arg points to the struct of that callback's kind.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void GPNativeCB(IntPtr connection, IntPtr arg, IntPtr param);

        /// <summary>
        /// Sequential layout mirrors the native argument struct field by field, so adding, removing
        /// or reordering a field changes what PtrToStructure reads. Fatal is read as a single byte
        /// and later compared with zero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct GPErrorArg
        {
            public int result, errorCode;
            public string errorString;
            public byte fatal;
        }

        /// <summary>
        /// The arg of a buddy request, UTM or message; date is in seconds since 1970-01-01 UTC.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct GPBuddyTextArg
        {
            public int profile;
            /// <summary>
            /// A 64-bit count of seconds, which Date turns into a DateTime.
            /// </summary>
            public long date;
            public string text;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct GPBuddyStatusArg
        {
            public int profile;
            public long date;
            public int index;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct GPBuddyAuthArg
        {
            public int profile;
            public long date;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct GPGameInviteArg
        {
            public int profile, productID;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct GPTransferArg
        {
            /// <summary>
            /// Type is kept as an int here and cast to GPTransferCallbackType only when the
            /// delegate is invoked.
            /// </summary>
            public int transfer, type, index, num;
            public string message;
        }

        /// <summary>
        /// One instance per global callback kind, in the order the native side numbers them, kept
        /// alive for the process so that their native pointers stay valid.
        /// </summary>
        private static readonly GPNativeCB[] nativeCallbacks =
        {
            ErrorCallback, BuddyRequestCallback, BuddyStatusCallback, BuddyUtmCallback,
            BuddyMessageCallback, BuddyAuthCallback, GameInviteCallback, TransferCallback
        };

        /// <summary>
        /// Works only while the GCHandle is still allocated; after Destroy frees it, a callback
        /// carrying the old param can no longer be resolved.
        /// </summary>
        private static GPConn Target(IntPtr param)
        {
            return (GPConn)GCHandle.FromIntPtr(param).Target;
        }

        /// <summary>
        /// DateTime.UnixEpoch has Utc kind and AddSeconds keeps it, so for example 86400 yields a
        /// UTC value exactly one day after the epoch.
        /// </summary>
        private static DateTime Date(long date)
        {
            return DateTime.UnixEpoch.AddSeconds(date);
        }

        /// <summary>
        /// Every handler follows the same steps: resolve the GPConn from param, copy the struct at
        /// arg into a managed value with PtrToStructure, then invoke the delegate field if it is
        /// set. The connection argument is not read. Here the result is cast to GPResult and fatal
        /// becomes true for any nonzero byte.
        /// </summary>
        private static void ErrorCallback(IntPtr connection, IntPtr arg, IntPtr param)
        {
            GPConn gpc = Target(param);
            GPErrorArg a = Marshal.PtrToStructure<GPErrorArg>(arg);
            if (gpc.errorCallback != null)
                gpc.errorCallback(gpc, (GPResult)a.result, a.errorCode, a.errorString, a.fatal != 0);
        }

        /// <summary>
        /// The text field of the shared struct becomes the reason argument of the request delegate.
        /// </summary>
        private static void BuddyRequestCallback(IntPtr connection, IntPtr arg, IntPtr param)
        {
            GPConn gpc = Target(param);
            GPBuddyTextArg a = Marshal.PtrToStructure<GPBuddyTextArg>(arg);
            if (gpc.buddyRequestCallback != null)
                gpc.buddyRequestCallback(gpc, a.profile, Date(a.date), a.text);
        }

        /// <summary>
        /// Profile and index are passed through, and the date is converted by Date.
        /// </summary>
        private static void BuddyStatusCallback(IntPtr connection, IntPtr arg, IntPtr param)
        {
            GPConn gpc = Target(param);
            GPBuddyStatusArg a = Marshal.PtrToStructure<GPBuddyStatusArg>(arg);
            if (gpc.buddyStatusCallback != null)
                gpc.buddyStatusCallback(gpc, a.profile, Date(a.date), a.index);
        }

        /// <summary>
        /// Uses the same GPBuddyTextArg layout as buddy requests and messages, so those three
        /// native structs must stay identical in shape.
        /// </summary>
        private static void BuddyUtmCallback(IntPtr connection, IntPtr arg, IntPtr param)
        {
            GPConn gpc = Target(param);
            GPBuddyTextArg a = Marshal.PtrToStructure<GPBuddyTextArg>(arg);
            if (gpc.buddyUtmCallback != null)
                gpc.buddyUtmCallback(gpc, a.profile, Date(a.date), a.text);
        }

        /// <summary>
        /// The message text is handed to the delegate as the copied managed string.
        /// </summary>
        private static void BuddyMessageCallback(IntPtr connection, IntPtr arg, IntPtr param)
        {
            GPConn gpc = Target(param);
            GPBuddyTextArg a = Marshal.PtrToStructure<GPBuddyTextArg>(arg);
            if (gpc.buddyMessageCallback != null)
                gpc.buddyMessageCallback(gpc, a.profile, Date(a.date), a.text);
        }

        /// <summary>
        /// The auth struct has no text, only a profile and a date.
        /// </summary>
        private static void BuddyAuthCallback(IntPtr connection, IntPtr arg, IntPtr param)
        {
            GPConn gpc = Target(param);
            GPBuddyAuthArg a = Marshal.PtrToStructure<GPBuddyAuthArg>(arg);
            if (gpc.buddyAuthCallback != null)
                gpc.buddyAuthCallback(gpc, a.profile, Date(a.date));
        }

        /// <summary>
        /// Invites carry no date, only the profile and a product ID.
        /// </summary>
        private static void GameInviteCallback(IntPtr connection, IntPtr arg, IntPtr param)
        {
            GPConn gpc = Target(param);
            GPGameInviteArg a = Marshal.PtrToStructure<GPGameInviteArg>(arg);
            if (gpc.gameInviteCallback != null)
                gpc.gameInviteCallback(gpc, a.profile, a.productID);
        }

        /// <summary>
        /// The native int type is cast to GPTransferCallbackType without any range check.
        /// </summary>
        private static void TransferCallback(IntPtr connection, IntPtr arg, IntPtr param)
        {
            GPConn gpc = Target(param);
            GPTransferArg a = Marshal.PtrToStructure<GPTransferArg>(arg);
            if (gpc.transferCallback != null)
                gpc.transferCallback(gpc, a.transfer, (GPTransferCallbackType)a.type, a.index, a.num, a.message);
        }
        #endregion

        #region Interface functions
        /// <summary>
        /// Destroy nulls the slot and checks the handle before freeing it, so calling Dispose a
        /// second time does no native work.
        /// </summary>
        public virtual void Dispose()
        {
            Destroy();
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The order matters: the slot and the handle must both exist before registration, because
        /// each gpSetCallback call receives the slot pointer and the handle value.
        /// </summary>
        public unsafe GPConn()
        {
            // The native handle slot holds a pointer, so it is allocated and zeroed at pointer size.
            conn = (IntPtr*)Marshal.AllocHGlobal(IntPtr.Size);
            *conn = IntPtr.Zero;
            // The global callbacks find this GPConn again through the handle.
            handle = GCHandle.Alloc(this);
            // The loop counter is the callback kind, so position in nativeCallbacks decides which
            // native event each handler serves.
            for (int kind = 0; kind < nativeCallbacks.Length; kind++)
            {
                // All kinds share one handle. The first non-success result stops the loop and
                // throws, so later kinds are never registered.
                GPResult ret = (GPResult)gpSetCallback(conn, kind, nativeCallbacks[kind], GCHandle.ToIntPtr(handle));
                if (ret != GPResult.GP_NO_ERROR)
                {
                    throw new GPException(ret);
                }
            }
        }

        /// <summary>
        /// The slot is a single pointer-sized block from AllocHGlobal, released only after
        /// gpDestroy has used it. The handle is freed afterwards, and setting conn to null makes a
        /// repeated call skip the native part.
        /// </summary>
        public unsafe void Destroy()
        {
            /* dispose of gpc memory */
            if (conn != null)
            {
                gpDestroy(conn);
                Marshal.FreeHGlobal((IntPtr)conn);
            }
            /* clear any managed memory references */
            if (handle.IsAllocated)
                handle.Free();
            conn = null;
        }

        /// <summary>
        /// Passes the GPState value as its int (GP_INFO_CACHING is 256) and throws a GPException
        /// carrying any result other than GP_NO_ERROR.
        /// </summary>
        public unsafe void Enable(GPState state)
        {
            GPResult ret = (GPResult)gpEnable(conn, (int)state);
            if (ret != GPResult.GP_NO_ERROR)
            {
                throw new GPException(ret);
            }
        }

        /// <summary>
        /// Mirrors Enable with the same state values and the same error rule.
        /// </summary>
        public unsafe void Disable(GPState state)
        {
            GPResult ret = (GPResult)gpDisable(conn, (int)state);
            if (ret != GPResult.GP_NO_ERROR)
            {
                throw new GPException(ret);
            }
        }

        /// <summary>
        /// Any non-success result from the native processing step is thrown as a GPException.
        /// </summary>
        public unsafe void Process()
        {
            GPResult ret = (GPResult)gpProcess(conn);
            if (ret != GPResult.GP_NO_ERROR)
            {
                throw new GPException(ret);
            }
        }

        /// <summary>
        /// The native call returns nothing, so this method never throws for a failed disconnect.
        /// </summary>
        public unsafe void Disconnect()
        {
            gpDisconnect(conn);
        }

        /// <summary>
        /// Day, month and year are passed unchanged; no range checks happen on the managed side.
        /// </summary>
        public unsafe void SetInfo(GPInfo info, int day, int month, int year)
        {
            GPResult ret = (GPResult)gpSetInfod(conn, (int)info, day, month, year);
            if (ret != GPResult.GP_NO_ERROR)
            {
                throw new GPException(ret);
            }
        }

        /// <summary>
        /// Used for numeric fields; the GPInfo value selects the field, for example GP_SEX is 1803.
        /// </summary>
        public unsafe void SetInfo(GPInfo info, int value)
        {
            GPResult ret = (GPResult)gpSetInfoi(conn, (int)info, value);
            if (ret != GPResult.GP_NO_ERROR)
            {
                throw new GPException(ret);
            }
        }

        /// <summary>
        /// The mask is an int of OR-ed flags, so GP_MASK_ALL (-1) sets every bit and GP_MASK_NONE
        /// sets none.
        /// </summary>
        public unsafe void SetInfoMask(GPPublicMask mask)
        {
            GPResult ret = (GPResult)gpSetInfoMask(conn, (int)mask);
            if (ret != GPResult.GP_NO_ERROR)
            {
                throw new GPException(ret);
            }
        }
        
        /// <summary>
        /// Accepts the pending request from the given profile; a failure result throws.
        /// </summary>
        public unsafe void AuthBuddyRequest(int profile)
        {
            GPResult ret = (GPResult)gpAuthBuddyRequest(conn, profile);
            if (ret != GPResult.GP_NO_ERROR)
            {
                throw new GPException(ret);
            }
        }

        public unsafe void DenyBuddyRequest(int profile)
        {
            GPResult ret = (GPResult)gpDenyBuddyRequest(conn, profile);
            if (ret != GPResult.GP_NO_ERROR)
            {
                throw new GPException(ret);
            }
        }

        public unsafe void DeleteBuddy(int profile)
        {
            GPResult ret = (GPResult)gpDeleteBuddy(conn, profile);
            if (ret != GPResult.GP_NO_ERROR)
            {
                throw new GPException(ret);
            }
        }

        /// <summary>
        /// The caller must pass a valid int pointer from an unsafe context; the count is stored
        /// there only by the native call.
        /// </summary>
        public unsafe void GetNumBuddies(int *numBuddies)
        {
            GPResult ret = (GPResult)gpGetNumBuddies(conn, numBuddies);
            if (ret != GPResult.GP_NO_ERROR)
            {
                throw new GPException(ret);
            }
        }

        /// <summary>
        /// Any nonzero native return means true; no result code is checked, so an error cannot be
        /// told apart from a false answer.
        /// </summary>
        public unsafe bool IsBuddy(int profile)
        {
            return (gpIsBuddy(conn,profile)!=0);
        }

        /// <summary>
        /// Converted to a bool the same way as IsBuddy, with no error check.
        /// </summary>
        public unsafe bool IsBuddyConnectionOpen(int profile)
        {
            return (gpIsBuddyConnectionOpen(conn, profile) != 0);
        }

        public unsafe void RevokeBuddyAuthorization(int profile)
        {
            GPResult ret = (GPResult)gpRevokeBuddyAuthorization(conn, profile);
            if (ret != GPResult.GP_NO_ERROR)
            {
                throw new GPException(ret);
            }
        }

        /// <summary>
        /// The transfer ID is the one reported as the transfer argument of the transfer callback.
        /// </summary>
        public unsafe void FreeTransfer(int transfer)
        {
            GPResult ret = (GPResult)gpFreeTransfer(conn, transfer);
            if (ret != GPResult.GP_NO_ERROR)
            {
                throw new GPException(ret);
            }
        }

        /// <summary>
        /// The index selects one file within the given transfer.
        /// </summary>
        public unsafe void SkipFile(int transfer, int index)
        {
            GPResult ret = (GPResult)gpSkipFile(conn, transfer, index);
            if (ret != GPResult.GP_NO_ERROR)
            {
                throw new GPException(ret);
            }
        }
        #endregion
  
        /// <summary>
        /// Only suppresses finalization; it releases neither the native object nor the handle.
        /// </summary>
        public void fe()
        {
            System.GC.SuppressFinalize(this);
        }
        
    }//end of gpc class

    /// <summary>
    /// Members without explicit values take 0 and 1 in declaration order, as do GPCache and
    /// GPFirewall.
    /// </summary>
    public enum GPBlocking
    {
        GP_NON_BLOCKING,
        GP_BLOCKING
    };

    public enum GPCache
    {
        GP_DONT_CHECK_CACHE,
        GP_CHECK_CACHE
    };

    public enum GPFirewall
    {
        GP_NO_FIREWALL,
        GP_FIREWALL
    };

    public enum GPHidden
    {
        GP_NOT_HIDDEN = 0,
        GP_HIDDEN = 1
    };

    /// <summary>
    /// Each value is 7 &lt;&lt; 8 (1792) plus a field index, so the high byte is the same across
    /// the enum; for example GP_BIRTHDAY is 1792 + 10 = 1802.
    /// </summary>
    public enum GPInfo
    {
        GP_NICK = ((7 << 8) + (0)),
        GP_UNIQUENICK = ((7 << 8) + (1)),
        GP_EMAIL = ((7 << 8) + (2)),
        GP_PASSWORD = ((7 << 8) + (3)),
        GP_FIRSTNAME = ((7 << 8) + (4)),
        GP_LASTNAME = ((7 << 8) + (5)),
        GP_ICQUIN = ((7 << 8) + (6)),
        GP_HOMEPAGE = ((7 << 8) + (7)),
        GP_ZIPCODE = ((7 << 8) + (8)),
        GP_COUNTRYCODE = ((7 << 8) + (9)),
        GP_BIRTHDAY = ((7 << 8) + (10)),
        GP_SEX = ((7 << 8) + (11)),
        GP_CPUBRANDID = ((7 << 8) + (12)),
        GP_CPUSPEED = ((7 << 8) + (13)),
        GP_MEMORY = ((7 << 8) + (14)),
        GP_VIDEOCARD1STRING = ((7 << 8) + (15)),
        GP_VIDEOCARD1RAM = ((7 << 8) + (16)),
        GP_VIDEOCARD2STRING = ((7 << 8) + (17)),
        GP_VIDEOCARD2RAM = ((7 << 8) + (18)),
        GP_CONNECTIONID = ((7 << 8) + (19)),
        GP_CONNECTIONSPEED = ((7 << 8) + (20)),
        GP_HASNETWORK = ((7 << 8) + (21)),
        GP_OSSTRING = ((7 << 8) + (22)),
        GP_AIMNAME = ((7 << 8) + (23)),
        GP_PIC = ((7 << 8) + (24)),
        GP_OCCUPATIONID = ((7 << 8) + (25)),
        GP_INDUSTRYID = ((7 << 8) + (26)),
        GP_INCOMEID = ((7 << 8) + (27)),
        GP_MARRIEDID = ((7 << 8) + (28)),
        GP_CHILDCOUNT = ((7 << 8) + (29)),
        GP_INTERESTS1 = ((7 << 8) + (30)),
    };

    public enum GPPartnerID
    {
        GP_BELBETIA = 0,
        GP_IGN = 10,
    };

    /// <summary>
    /// Bit flags that can be combined, for example GP_MASK_HOMEPAGE | GP_MASK_EMAIL = 0x21 (33).
    /// </summary>
    public enum GPPublicMask
    {
        GP_MASK_ALL = -1,
        GP_MASK_HOMEPAGE = 0x0000001,
        GP_MASK_ZIPCODE = 0x0000002,
        GP_MASK_COUNTRYCODE = 0x0000004,
        GP_MASK_BIRTHDAY = 0x0000008,
        GP_MASK_SEX = 0x0000010,
        GP_MASK_EMAIL = 0x0000020,
        GP_MASK_BUDDYLIST = 0x0000040,
        GP_MASK_NONE = 0x0000000
    };

    /// <summary>
    /// GP_NO_ERROR (0) is the only value the wrapper methods treat as success; any other value is
    /// thrown as a GPException.
    /// </summary>
    public enum GPResult
    {
        GP_NO_ERROR = 0,
        GP_MEMORY_ERROR = 1,
        GP_PARAMETER_ERROR = 2,
        GP_NETWORK_ERROR = 3,
        GP_SERVER_ERROR = 4,
    };

    /// <summary>
    /// GP_ROUTE is 0, while GP_DONT_ROUTE uses the shifted encoding: 11 &lt;&lt; 8 = 2816.
    /// </summary>
    public enum GPRoute
    {
        GP_ROUTE = 0,
        GP_DONT_ROUTE = ((11 << 8) + (0)),
    }; 

    /// <summary>
    /// Values start at 5 &lt;&lt; 8 = 1280, so GP_FEMALE is 1281.
    /// </summary>
    public enum GPSex
    {
        GP_MALE     = ((5 << 8) + ( 0)),
        GP_FEMALE   = ((5 << 8) + ( 1)),
        GP_PAT      = ((5 << 8) + ( 2)),
    }; 

    /// <summary>
    /// GP_TRANSFER_SENDER is 10 &lt;&lt; 8 = 2560 and GP_TRANSFER_RECEIVER is 2561.
    /// </summary>
    public enum GPSide
    {
        GP_TRANSFER_SENDER = ((10 << 8) + (0)),
        GP_TRANSFER_RECEIVER = ((10 << 8) + (1)),
    };

    /// <summary>
    /// These are the values Enable and Disable pass to the native side: 256 and 257.
    /// </summary>
    public enum GPState 
    {
        GP_INFO_CACHING = ((1 << 8) + (0)),
        GP_SIMULATION = ((1 << 8) + (1)),
    };

    /// <summary>
    /// Plain sequential values from 0 to 5, without the shifted encoding.
    /// </summary>
    public enum GPStatus
    {
        GP_OFFLINE = 0,
        GP_ONLINE  = 1,
        GP_PLAYING = 2,
        GP_STAGING = 3,
        GP_CHATTING= 4,
        GP_AWAY    = 5,
    };

    /// <summary>
    /// Each value is 8 &lt;&lt; 8 (2048) plus an index, for example GP_FILE_PROGRESS is 2048 + 11 =
    /// 2059. TransferCallback produces these by casting the raw native int.
    /// </summary>
    public enum GPTransferCallbackType
    {
        GP_TRANSFER_SEND_REQUEST = ((8 << 8) + (0)),
        GP_TRANSFER_ACCEPTED = ((8 << 8) + (1)),
        GP_TRANSFER_REJECTED = ((8 << 8) + (2)),
        GP_TRANSFER_NOT_ACCEPTING = ((8 << 8) + (3)),
        GP_TRANSFER_NO_CONNECTION = ((8 << 8) + (4)),
        GP_TRANSFER_DONE = ((8 << 8) + (5)),
        GP_TRANSFER_CANCELLED = ((8 << 8) + (6)),
        GP_TRANSFER_LOST_CONNECTION = ((8 << 8) + (7)),
        GP_TRANSFER_ERROR = ((8 << 8) + (8)),
        GP_TRANSFER_THROTTLE = ((8 << 8) + (9)),
        GP_FILE_BEGIN = ((8 << 8) + (10)),
        GP_FILE_PROGRESS = ((8 << 8) + (11)),
        GP_FILE_END = ((8 << 8) + (12)),
        GP_FILE_DIRECTORY = ((8 << 8) + (13)),
        GP_FILE_SKIP = ((8 << 8) + (14)),
        GP_FILE_FAILED = ((8 << 8) + (15)),
    };

} //end of CALTATO namespace
