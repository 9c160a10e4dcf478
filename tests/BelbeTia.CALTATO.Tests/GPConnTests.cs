using System;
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

        private static string[] Sent()
        {
            return File.ReadAllLines("sent.txt");
        }

        [Fact]
        public void DisposeTwiceIsHarmlessAndACallAfterItThrows()
        {
            conn.Dispose();
            conn.Dispose();
            GPException e = Assert.Throws<GPException>(() => conn.SetInfoMask(GPPublicMask.GP_MASK_NONE));
            Assert.Equal("GP_PARAMETER_ERROR", e.Message);
        }

        [Fact]
        public void SimulationLogsNothingUntilDisabled()
        {
            conn.Enable(GPState.GP_SIMULATION);
            conn.SetInfoMask(GPPublicMask.GP_MASK_SEX);
            Assert.Empty(Sent());
            conn.Disable(GPState.GP_SIMULATION);
            conn.SetInfoMask(GPPublicMask.GP_MASK_SEX);
            Assert.Equal(new[] { "setinfomask 16" }, Sent());
            Assert.Throws<GPException>(() => conn.Enable((GPState)0));
        }

        [Fact]
        public void SetInfoSendsTheProfileInfo()
        {
            conn.SetInfo(GPInfo.GP_BIRTHDAY, 31, 12, 1999);
            conn.SetInfo(GPInfo.GP_SEX, (int)GPSex.GP_FEMALE);
            conn.SetInfoMask(GPPublicMask.GP_MASK_HOMEPAGE | GPPublicMask.GP_MASK_SEX);
            Assert.Equal(new[] { "setinfo 1802 31 12 1999", "setinfo 1803 1281", "setinfomask 17" }, Sent());
            Assert.Throws<GPException>(() => conn.SetInfo(GPInfo.GP_NICK, 5));
        }

        [Fact]
        public void DisconnectLogsOutAndEndsTheConnection()
        {
            conn.Disconnect();
            Assert.Equal(new[] { "logout" }, Sent());
            Assert.Throws<GPException>(() => conn.SetInfoMask(GPPublicMask.GP_MASK_ALL));
        }
    }
}
