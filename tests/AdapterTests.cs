/*
 * Tests that build adapter records and registry keys under Native.Machine, then check how
 * STATUS_INFO sorts, what GetDeviceInstance reads from the network class key, and what WiFi.IsWiFi
 * needs. AddClassSubkey writes the adapter subkeys that the second and third tests rely on. Every
 * test uses fresh GUIDs, so keys that other tests leave behind cannot match.
 */
using System;
using cfDiagEngine;
using Microsoft.Win32;
using Xunit;

namespace cfmain.Tests
{
    /// <summary>Adapter ordering and the details read from the network class key.</summary>
    public class AdapterTests
    {
        /// <summary>
        /// Fills only the three fields that the sort test compares.
        /// </summary>
        static STATUS_INFO Info(int priority, string description, string mac)
        {
            STATUS_INFO si = new STATUS_INFO();
            si.dwPriority = priority;
            si.stDriverDescription = description;
            si.stMac = mac;
            return si;
        }

        static string AddClassSubkey(string netCfgInstanceId, bool nativeWifi, params string[] values)
        {
            // The subkey name is the first 8 hex digits of a new GUID, so subkeys from separate
            // calls do not clash.
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            using (RegistryKey key = Native.Machine.CreateSubKey("SYSTEM\\CurrentControlSet\\Control\\Class\\{4D36E972-E325-11CE-BFC1-08002BE10318}\\" + name))
            {
                key.SetValue("DriverDesc", "Adapter " + name);
                key.SetValue("NetCfgInstanceId", netCfgInstanceId);
                // The values are read as name, value pairs, so the count must be even.
                for (int i = 0; i < values.Length; i += 2)
                    key.SetValue(values[i], values[i + 1]);
            }
            // The NativeWifiP key is named by the instance id, not by the subkey name. It is
            // created empty and closed at once because only its existence is set up.
            if (nativeWifi)
                Native.Machine.CreateSubKey("SYSTEM\\CurrentControlSet\\services\\NativeWifiP\\Parameters\\Adapters\\" + netCfgInstanceId).Close();
            return name;
        }

        [Fact]
        public void SortOrdersByPriorityThenDescriptionLengthThenMac()
        {
            // Priority 1 sorts before 2, so "A" comes last. Within priority 1, the shorter "Wi-Fi"
            // (5 chars) comes before "Ethernet" (8). The two "Ethernet" entries are then ordered
            // by MAC, "01" before "02".
            STATUS_INFO[] list =
            {
                Info(2, "A", "00"),
                Info(1, "Ethernet", "02"),
                Info(1, "Wi-Fi", "09"),
                Info(1, "Ethernet", "01"),
            };
            Array.Sort(list);
            Assert.Equal(new[] { "Wi-Fi", "Ethernet", "Ethernet", "A" }, Array.ConvertAll(list, s => s.stDriverDescription));
            Assert.Equal(new[] { "09", "01", "02", "00" }, Array.ConvertAll(list, s => s.stMac));
        }

        [Fact]
        public void GetDeviceInstanceMergesTheMatchingSubkey()
        {
            string id = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
            // This decoy subkey has a different instance id and version "9.9". The test checks
            // that only the subkey whose NetCfgInstanceId equals si.stNetCfgInstanceId is read.
            AddClassSubkey("{" + Guid.NewGuid().ToString().ToUpper() + "}", false, "DriverVersion", "9.9");
            AddClassSubkey(id, false, "DriverVersion", "1.2.3", "DriverDate", "1-2-2010", "MatchingDeviceId", "pci\\ven_1");

            STATUS_INFO si = new STATUS_INFO();
            si.stNetCfgInstanceId = id;
            si.stProviderName = "kept";
            // The result is assigned back, so the asserts check the returned record.
            si = si.GetDeviceInstance(si);

            Assert.Equal("1.2.3", si.stDriverVersion);
            Assert.Equal("1-2-2010", si.stDriverDate);
            Assert.Equal("pci\\ven_1", si.stMatchingDeviceId);
            // The subkey has no provider value, so "kept" shows that fields it lacks are left
            // unchanged.
            Assert.Equal("kept", si.stProviderName);
        }

        [Fact]
        public void IsWiFiNeedsTheClassSubkeyAndTheNativeWifiAdapterKey()
        {
            string wireless = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
            string wired = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
            // The wireless id gets both the class subkey and the NativeWifiP adapter key, while
            // the wired id gets the class subkey only.
            AddClassSubkey(wireless, true);
            AddClassSubkey(wired, false);
            // A NativeWifiP key with no class subkey is not enough.
            string orphan = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
            Native.Machine.CreateSubKey("SYSTEM\\CurrentControlSet\\services\\NativeWifiP\\Parameters\\Adapters\\" + orphan).Close();

            using (cfWiFi.WiFi wifi = new cfWiFi.WiFi())
            {
                Assert.True(wifi.IsWiFi(wireless));
                Assert.False(wifi.IsWiFi(wired));
                Assert.False(wifi.IsWiFi(orphan));
                // An empty id matches no key, so the result is false.
                Assert.False(wifi.IsWiFi(""));
            }
        }
    }
}
