/*
 * Drives GPConn against a file-based server. Each test queues events as lines in inbox.txt, calls
 * Process to raise them through the callbacks, and reads the commands GPConn writes as lines to
 * sent.txt. xUnit builds a new instance per test, so the constructor truncates both files and
 * opens a fresh connection, and Dispose closes it afterwards. Every test shares those two files,
 * so parallel execution is turned off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelbeTia.CALTATO.Tests
{
    /// <summary>
    /// The stand-in's server is inbox.txt and sent.txt in the working directory (test.runsettings);
    /// each test starts with both empty and a new GPConn.
    /// </summary>
    public class GPConnTests : IDisposable
    {
        private readonly GPConn conn;
        /// <summary>
        /// Gets one readable line per callback, so order and arguments can be compared in a single
        /// assertion.
        /// </summary>
        private readonly List<string> events = new List<string>();

        public GPConnTests()
        {
            File.WriteAllText("inbox.txt", "");
            File.WriteAllText("sent.txt", "");
            conn = new GPConn();
        }

        public void Dispose()
        {
            conn.Dispose();
        }

        /// <summary>
        /// Each command GPConn sent is one line, such as setinfomask 16.
        /// </summary>
        private static string[] Sent()
        {
            return File.ReadAllLines("sent.txt");
        }

        [Fact]
        public void DisposeTwiceIsHarmlessAndACallAfterItThrows()
        {
            conn.Dispose();
            // A second Dispose must not throw; later calls fail, with GP_PARAMETER_ERROR as the
            // message.
            conn.Dispose();
            GPException e = Assert.Throws<GPException>(() => conn.SetInfoMask(GPPublicMask.GP_MASK_NONE));
            Assert.Equal("GP_PARAMETER_ERROR", e.Message);
        }

        [Fact]
        public void SimulationLogsNothingUntilDisabled()
        {
            conn.Enable(GPState.GP_SIMULATION);
            // With GP_SIMULATION on, the command is accepted but nothing reaches sent.txt.
            conn.SetInfoMask(GPPublicMask.GP_MASK_SEX);
            Assert.Empty(Sent());
            conn.Disable(GPState.GP_SIMULATION);
            conn.SetInfoMask(GPPublicMask.GP_MASK_SEX);
            // GP_MASK_SEX is logged as its numeric value, 16.
            Assert.Equal(new[] { "setinfomask 16" }, Sent());
            // Zero is not a valid state, so Enable throws.
            Assert.Throws<GPException>(() => conn.Enable((GPState)0));
        }

        [Fact]
        public void SetInfoSendsTheProfileInfo()
        {
            conn.SetInfo(GPInfo.GP_BIRTHDAY, 31, 12, 1999);
            conn.SetInfo(GPInfo.GP_SEX, (int)GPSex.GP_FEMALE);
            conn.SetInfoMask(GPPublicMask.GP_MASK_HOMEPAGE | GPPublicMask.GP_MASK_SEX);
            // Masks combine bitwise: HOMEPAGE | SEX logs 17, and with SEX at 16 this puts HOMEPAGE
            // at 1.
            Assert.Equal(new[] { "setinfo 1802 31 12 1999", "setinfo 1803 1281", "setinfomask 17" }, Sent());
            // Setting GP_NICK with an int argument is refused.
            Assert.Throws<GPException>(() => conn.SetInfo(GPInfo.GP_NICK, 5));
        }

        [Fact]
        public void DisconnectLogsOutAndEndsTheConnection()
        {
            conn.Disconnect();
            Assert.Equal(new[] { "logout" }, Sent());
            // After logout the connection no longer accepts commands.
            Assert.Throws<GPException>(() => conn.SetInfoMask(GPPublicMask.GP_MASK_ALL));
        }

        [Fact]
        public void ProcessRaisesEachInboxEventOnce()
        {
            // Line formats: auth and status take a profile and seconds; request, message and utm
            // add text; invite takes a profile and product; transfer takes a profile, a file count
            // and text; error takes a code, a fatal flag and text.
            File.WriteAllLines("inbox.txt", new[] { "auth 5 86400", "status 5 86400", "request 6 0 let me in",
                "message 5 60 hi", "utm 5 60 cmd", "invite 5 99", "transfer 8 3 maps", "error 12 1 gone" });
            GPConn raisedBy = null;
            conn.errorCallback = (c, r, code, text, fatal) => { raisedBy = c; events.Add($"error {r} {code} {text} {fatal}"); };
            conn.buddyRequestCallback = (c, p, d, text) => events.Add($"request {p} {d:o} {text}");
            conn.buddyStatusCallback = (c, p, d, index) => events.Add($"status {p} {d:o} {index}");
            conn.buddyUtmCallback = (c, p, d, text) => events.Add($"utm {p} {d:o} {text}");
            conn.buddyMessageCallback = (c, p, d, text) => events.Add($"message {p} {d:o} {text}");
            conn.buddyAuthCallback = (c, p, d) => events.Add($"auth {p} {d:o}");
            conn.gameInviteCallback = (c, p, product) => events.Add($"invite {p} {product}");
            conn.transferCallback = (c, t, type, index, num, text) => events.Add($"transfer {t} {type} {index} {num} {text}");
            conn.Process();
            // Events come back in inbox order. Seconds become UTC dates, so 86400 is 1970-01-02
            // and 60 is 00:01. Status reports index 0 because 5 is the only buddy. The transfer
            // gets handle 1, not the profile 8, and starts as a send request for file 0 of 3.
            // Fatal 1 becomes True, with the result GP_SERVER_ERROR.
            Assert.Equal(new[]
            {
                "auth 5 1970-01-02T00:00:00.0000000Z", "status 5 1970-01-02T00:00:00.0000000Z 0",
                "request 6 1970-01-01T00:00:00.0000000Z let me in", "message 5 1970-01-01T00:01:00.0000000Z hi",
                "utm 5 1970-01-01T00:01:00.0000000Z cmd", "invite 5 99",
                "transfer 1 GP_TRANSFER_SEND_REQUEST 0 3 maps", "error GP_SERVER_ERROR 12 gone True"
            }, events);
            // Callbacks receive the GPConn that raised them.
            Assert.Same(conn, raisedBy);
            // The same call succeeds in BuddyRequestsAreAuthorizedRevokedOrRefused, but
            // authorizing the pending request from 6 fails here, after the fatal error event.
            Assert.Throws<GPException>(() => conn.AuthBuddyRequest(6));
        }

        [Fact]
        public void BuddyRequestsAreAuthorizedRevokedOrRefused()
        {
            File.WriteAllText("inbox.txt", "request 7 0 hi\n");
            // The request from 7 is raised here, before it is authorized.
            conn.Process();
            conn.AuthBuddyRequest(7);
            conn.RevokeBuddyAuthorization(7);
            Assert.Equal(new[] { "authbuddy 7", "revoke 7" }, Sent());
            // Profile 8 sent no request, and denying one throws.
            Assert.Throws<GPException>(() => conn.DenyBuddyRequest(8));
        }

        [Fact]
        public unsafe void TheBuddyListKeepsAuthorizedBuddies()
        {
            File.WriteAllLines("inbox.txt", new[] { "auth 3 0", "auth 4 0", "status 4 0" });
            conn.buddyStatusCallback = (c, p, d, index) => events.Add($"{p} at {index}");
            conn.Process();
            int num;
            // GetNumBuddies writes through a pointer to a local, which is why the test is unsafe.
            conn.GetNumBuddies(&num);
            Assert.Equal(2, num);
            Assert.True(conn.IsBuddy(4));
            // The index is the buddy's position in the list: 4 was authorized second, so it sits
            // at 1.
            Assert.Equal(new[] { "4 at 1" }, events);
            conn.DeleteBuddy(3);
            Assert.False(conn.IsBuddy(3));
            // Deleting a profile that is no longer a buddy throws.
            Assert.Throws<GPException>(() => conn.DeleteBuddy(3));
        }

        [Fact]
        public void ASkippedFileIsReportedAndAFreedTransferCloses()
        {
            File.WriteAllText("inbox.txt", "transfer 9 2 maps\n");
            int transfer = 0;
            // The handle is captured so that later calls can target this transfer.
            conn.transferCallback = (c, t, type, index, num, text) => { transfer = t; events.Add($"{type} {index}"); };
            conn.Process();
            // Receiving the transfer opened a buddy connection to profile 9.
            Assert.True(conn.IsBuddyConnectionOpen(9));
            conn.SkipFile(transfer, 1);
            // A second Process delivers the GP_FILE_SKIP event for file 1.
            conn.Process();
            Assert.Equal(new[] { "GP_TRANSFER_SEND_REQUEST 0", "GP_FILE_SKIP 1" }, events);
            // The transfer holds 2 files, indices 0 and 1, so index 2 is refused.
            Assert.Throws<GPException>(() => conn.SkipFile(transfer, 2));
            conn.FreeTransfer(transfer);
            // Freeing the transfer closes the connection to 9, and a second free throws.
            Assert.False(conn.IsBuddyConnectionOpen(9));
            Assert.Throws<GPException>(() => conn.FreeTransfer(transfer));
        }
    }
}
