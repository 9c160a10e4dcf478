/*
 * Checks the runtime's start and end codes: 1 on success, and 0 when ending an already-ended
 * runtime.
 */
using Xunit;

namespace BelbeTia.CALTATO.Tests
{
    public class ManagedWrapperTests
    {
        [Fact]
        public void TheRuntimeStartsAndEndsOnce()
        {
            Assert.Equal(1, ManagedWrapper.minitialize());
            Assert.Equal(1, ManagedWrapper.mterminate());
            Assert.Equal(0, ManagedWrapper.mterminate());
        }
    }
}
