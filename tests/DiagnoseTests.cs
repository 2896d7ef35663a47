using cfDiagEngine;
using Xunit;

namespace cfmain.Tests
{
    /// <summary>Diagnose.Diag on the paths that end before WMI is asked.</summary>
    public class DiagnoseTests
    {
        static STATUS_INFO Adapter(int type, bool wifi)
        {
            // Down and disabled: any check that falls through to the link checks ends with 2.
            STATUS_INFO si = new STATUS_INFO();
            si.dwType = type;
            si.IsWiFi = wifi;
            si.stOperationalStatus = "Down";
            si.IsEnabled = false;
            return si;
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void InfraredAndModemReturnAtOnce(int type)
        {
            Native.State();
            using (Diagnose diagnose = new Diagnose())
                Assert.Equal(0, diagnose.Diag(Adapter(type, false)));
        }

        [Theory]
        [InlineData(0, true, 1, 2, 1)]      // Wi-Fi, switch off
        [InlineData(0, true, 2, 8, 1)]      // Wi-Fi, its radio bit clear
        [InlineData(0, true, 2, 2, 2)]      // Wi-Fi radio on: goes on to the link checks
        [InlineData(5, false, 1, 8, 1)]     // Bluetooth, switch off
        [InlineData(5, false, 2, 8, 0)]     // Bluetooth radio on
        [InlineData(5, false, 2, 2, 1)]     // Bluetooth radio off
        [InlineData(6, false, 2, 130, 0)]   // mobile broadband radio on
        [InlineData(8, false, 2, 8, 1)]     // second mobile-broadband kind, radio off
        public void RadioBitsDecide(int type, bool wifi, int switchStatus, int rfStatus, int cause)
        {
            Native.State("switch=" + switchStatus, "rf=" + rfStatus);
            using (Diagnose diagnose = new Diagnose())
                Assert.Equal(cause, diagnose.Diag(Adapter(type, wifi)));
        }

        [Fact]
        public void DisabledAdapterThatIsNotUpIsCause2()
        {
            Native.State("switch=2", "rf=2");
            using (Diagnose diagnose = new Diagnose())
                Assert.Equal(2, diagnose.Diag(Adapter(0, false)));
        }
    }
}
