/*
 * Declares the managed callback signatures that a user of GPConn assigns to its callback fields;
 * each one receives the raising GPConn as its first argument. GPConn's static native handlers
 * convert the native arguments and call eight of these types: error, buddy request, status, UTM,
 * message, auth, game invite and transfer. The buddy events carry a UTC DateTime built from a
 * count of seconds.
 */
using System;
using System.Runtime.InteropServices;

namespace BelbeTia.CALTATO
{
    public delegate void GPBuddyAuthCB(GPConn conn, int profile, DateTime date);

    public delegate void GPBuddyMessageCB(GPConn conn, int profile, DateTime date, string message);

    public delegate void GPBuddyRequestCB(GPConn conn, int profile, DateTime date, string reason);

    /// <summary>
    /// The index is the raw native int, passed through without mapping to any enum.
    /// </summary>
    public delegate void GPBuddyStatusCB(GPConn conn, int profile, DateTime date, int index);

    public delegate void GPBuddyUtmCB(GPConn conn, int profile, DateTime date, string message);

    public delegate void GPCheckUserCB(GPConn conn, GPResult result, int profile);

    public delegate void GPConnectedCB(GPConn conn, GPResult result, int profile, string uniqueNick);

    public delegate void GPDeleteProfileCB(GPConn conn, GPResult result, int profile);

    /// <summary>
    /// The U1 attribute marshals fatal as a one-byte bool if this delegate crosses into native
    /// code; GPConn builds the value from a byte, where any nonzero value means true.
    /// </summary>
    public delegate void GPErrorCB(GPConn conn, GPResult result, int errorCode, string errorString, [MarshalAs(UnmanagedType.U1)]bool fatal);

    public delegate void GPFindPlayersCB(GPConn conn, GPResult result, int productID, FindPlayersMatch[] matches);

    public delegate void GPGameInviteCB(GPConn conn, int profile, int productID);

    public delegate void GPGetInfoCB(GPConn conn, GPResult result, int profile, ProfileInfo profileInfo);

    public delegate void GPNewProfileCB(GPConn conn, GPResult result, int profile);

    public delegate void GPNewUserCB(GPConn conn, GPResult result, int profile);

    public delegate void GPProfileBuddyListCB(GPConn conn, GPResult result, [MarshalAs(UnmanagedType.U1)]bool hidden, int[] matches);

    public delegate void GPProfileSearchCB(GPConn conn, GPResult result, [MarshalAs(UnmanagedType.U1)]bool more, ProfileSearchMatch[] matches);

    public delegate void GPRegisterUniqueNickCB(GPConn conn, GPResult result);

    public delegate void GPReverseBuddiesCB(GPConn conn, GPResult result, ProfileSearchMatch[] matches);

    public delegate void GPSuggestNickCB(GPConn conn, GPResult result, string[] nicks);
    
    /// <summary>
    /// The type arrives as a native int cast to the enum, so it can hold a value with no named
    /// member; transfer, index and num are passed through unchanged.
    /// </summary>
    public delegate void GPTransferCB(GPConn conn, int transfer, GPTransferCallbackType type, int index, int num, string message);
        
    public delegate void GPValidEmailCB(GPConn conn, GPResult result, string email, [MarshalAs(UnmanagedType.U1)]bool isValid);

    public delegate void GPGetUserNicksCB(GPConn conn, GPResult result, string email, string[] nicks, string[] uniquenicks); 
}
