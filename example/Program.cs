/*
 * Starts the native runtime, attaches console handlers to every GPConn callback, sets profile
 * info, then calls Process three times so that queued server events reach those handlers. Handlers
 * answer from inside Process. A buddy request is authorized at once. A transfer has its first file
 * skipped on a send request and is freed when the skip comes back. The profile from the last buddy
 * authorization is kept in a captured local and checked with IsBuddy at the end. A GPException
 * stops the sequence and prints the result name, but termination still runs and decides the exit
 * code.
 */
using System;
using System.Threading;

namespace BelbeTia.CALTATO.Example
{
    /// <summary>
    /// A game's part: it starts the native runtime, sets its profile, pumps one GPConn and answers
    /// what the presence server sends.
    /// </summary>
    public static class Program
    {
        public static unsafe int Main()
        {
            // Returns 1 before the try, so mterminate is reached only after the runtime has
            // started.
            if (ManagedWrapper.minitialize() != 1)
            {
                return 1;
            }
            try
            {
                GPConn conn = new GPConn();
                // Stays 0 unless a buddy authorization arrives during the Process calls below.
                int buddy = 0;
                conn.errorCallback = (c, result, code, text, fatal) =>
                    Console.WriteLine($"error {result} {code}: {text} (fatal: {fatal})");
                conn.buddyRequestCallback = (c, profile, date, reason) =>
                {
                    Console.WriteLine($"buddy request from {profile} at {date:u}: {reason}");
                    c.AuthBuddyRequest(profile);
                };
                conn.buddyStatusCallback = (c, profile, date, index) =>
                    Console.WriteLine($"buddy {profile} (index {index}) changed status at {date:u}");
                conn.buddyUtmCallback = (c, profile, date, message) =>
                    Console.WriteLine($"UTM from {profile} at {date:u}: {message}");
                conn.buddyMessageCallback = (c, profile, date, message) =>
                    Console.WriteLine($"message from {profile} at {date:u}: {message}");
                conn.buddyAuthCallback = (c, profile, date) =>
                {
                    Console.WriteLine($"{profile} authorized us at {date:u}");
                    buddy = profile;
                };
                conn.gameInviteCallback = (c, profile, productID) =>
                    Console.WriteLine($"{profile} invites us to product {productID}");
                conn.transferCallback = (c, transfer, type, index, num, message) =>
                {
                    Console.WriteLine($"transfer {transfer}: {type}, file {index} of {num} {message}");
                    // On a send request, file index 0 is skipped. The GP_FILE_SKIP event that
                    // follows in a later Process call frees the transfer.
                    if (type == GPTransferCallbackType.GP_TRANSFER_SEND_REQUEST)
                    {
                        c.SkipFile(transfer, 0);
                    }
                    else if (type == GPTransferCallbackType.GP_FILE_SKIP)
                    {
                        c.FreeTransfer(transfer);
                    }
                };

                conn.Enable(GPState.GP_INFO_CACHING);
                conn.SetInfo(GPInfo.GP_BIRTHDAY, 31, 12, 1999);
                conn.SetInfoMask(GPPublicMask.GP_MASK_BIRTHDAY | GPPublicMask.GP_MASK_SEX);
                // Events reach the handlers above during Process, and three passes 100 ms apart
                // give queued events a chance to arrive.
                for (int i = 0; i < 3; i++)
                {
                    conn.Process();
                    Thread.Sleep(100);
                }

                int numBuddies;
                conn.GetNumBuddies(&numBuddies);
                Console.WriteLine($"buddies: {numBuddies}; {buddy} is a buddy: {conn.IsBuddy(buddy)}");
                conn.Disconnect();
                conn.Dispose();
            }
            catch (GPException e)
            {
                Console.WriteLine(e.Message);
            }
            // Exit code 0 needs a clean end of the runtime; ManagedWrapperTests shows that a
            // second mterminate returns 0.
            return ManagedWrapper.mterminate() == 1 ? 0 : 1;
        }
    }
}
