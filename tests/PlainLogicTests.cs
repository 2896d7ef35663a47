/*
 * Covers three small pieces. KillSW queries are run against the switch and radio state written by
 * Native.State, cfEvent's On methods raise only their own event, and WorkerLan.CnvMac formats MAC
 * strings.
 */
using System.Collections.Generic;
using cfEvents;
using cfKillSW;
using Xunit;

namespace cfmain.Tests
{
    public class KillSWTests
    {
        [Fact]
        public void FailedQueryGivesMinusOneAndSetsStatus()
        {
            // The state has a switch line but no rf line, so the radio query fails.
            Native.State("switch=2");
            using (KillSW killSW = new KillSW())
            {
                Assert.Equal(2, killSW.GetWirelessSWStatus());
                // The status field holds the result of the latest query, whether it succeeded or
                // failed.
                Assert.Equal(2, killSW.status);
                Assert.Equal(-1, killSW.GetRFStatus());
                Assert.Equal(-1, killSW.status);
                // Calling State with no lines deletes the state file, so the Fn+F8 query also
                // returns -1.
                Native.State();
                Assert.Equal(-1, killSW.GetFnF8Status());
            }
        }
    }

    public class CfEventTests
    {
        [Fact]
        public void OnMethodRaisesOnlyItsEventWithOneSharedArgs()
        {
            cfEvent hub = new cfEvent();
            List<string> seen = new List<string>();
            // The first handler rewrites e.Message, and the second sees "changed". This proves
            // that both handlers receive the same args object.
            hub.DeviceChange += (sender, e) => { Assert.Same(hub, sender); seen.Add("first " + e.Message); e.Message = "changed"; };
            hub.DeviceChange += (sender, e) => seen.Add("second " + e.Message);
            hub.Paint += (sender, e) => seen.Add("paint");

            hub.OnDeviceChange("plugged");
            // Nothing listens to SettingChange and the Paint handler is not run, so only the two
            // DeviceChange entries are recorded.
            hub.OnSettingChange("nobody listens");

            Assert.Equal(new[] { "first plugged", "second changed" }, seen);
        }
    }

    public class WorkerLanTests
    {
        [Fact]
        public void CnvMacPairsLowercaseDigitsWithHyphens()
        {
            WorkerLan worker = new WorkerLan();
            // The hex digits are lowercased and split into pairs joined by hyphens. An odd length
            // like "ABC" leaves a last group of one digit, and null input gives null.
            Assert.Equal("00-1a-2b-3c-4d-5e", worker.CnvMac("001A2B3C4D5E"));
            Assert.Equal("ab-c", worker.CnvMac("ABC"));
            Assert.Null(worker.CnvMac(null));
        }
    }
}
