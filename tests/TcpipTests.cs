/*
 * ToKMGT and ToKMGT2 turn counts into short text with K, M, G or T, keeping only the whole part.
 * GetNicInfo fills text and status fields for one named interface, checked here on the loopback.
 */
using cfTcpip;
using Xunit;

namespace cfmain.Tests
{
    public class TcpipTests
    {
        [Theory]
        [InlineData(999L, "999")]
        [InlineData(1000L, "1 K")]
        [InlineData(999999L, "999 K")]
        [InlineData(1000000L, "1 M")]
        [InlineData(999999999L, "999 M")]
        [InlineData(1000000000L, "1 G")]
        [InlineData(1000000000000L, "1 T")]
        public void ToKMGTStepsByThousands(long value, string text)
        {
            using (Tcpip tcpip = new Tcpip())
                Assert.Equal(text, tcpip.ToKMGT(value));
        }

        [Theory]
        [InlineData(9999L, "9999K")]
        [InlineData(10000L, "1 M")]
        [InlineData(9999999L, "999 M")]
        [InlineData(10000000L, "1 G")]
        [InlineData(9999999999L, "999 G")]
        [InlineData(10000000000L, "1 T")]
        public void ToKMGT2CountsInKilo(long value, string text)
        {
            using (Tcpip tcpip = new Tcpip())
                Assert.Equal(text, tcpip.ToKMGT2(value));
        }

        [Fact]
        public void GetNicInfoOnLoopbackFillsMacStatusAndType()
        {
            using (Tcpip tcpip = new Tcpip())
            {
                // "lo" is the loopback interface, which has no hardware address.
                tcpip.GetNicInfo("lo");
                // The MAC label is still written even when the address is empty.
                Assert.Equal("MAC address: \n", tcpip.stInfo);
                Assert.Equal("", tcpip.stMac);
                // Mono reports the loopback's status as Unknown, which is shown as down.
                Assert.Equal("Status: Down\nType: Loopback\n", tcpip.stLine1);
                Assert.Equal("Unknown", tcpip.stOperationalStatus);
                // The loopback interface reports no IP connection and no APIPA address.
                Assert.False(tcpip.IsIpConnected);
                Assert.False(tcpip.IsApipa);
            }
        }
    }
}
