/*
 * Holds network diagnostic state. DIAG_PC carries an array of per-adapter records and four integer
 * status fields, all zero after construction. STATUS_INFO is one adapter's record, and its
 * CompareTo orders records by priority, then driver description length, then MAC text, so sorting
 * the array ranks the adapters. GetDeviceInstance fills in a record's driver date, version,
 * provider and device ids by finding its NetCfgInstanceId under the network adapter class key in
 * the registry. Because STATUS_INFO is a struct, GetDeviceInstance returns an updated copy, and
 * the caller must store it.
 */
using System;
using System.Management;
using System.ServiceProcess;
using System.Runtime.ConstrainedExecution;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Windows.Automation;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace cfDiagEngine
{
	public class DIAG_PC
	{
		/// <summary>
		/// Left null by the constructor until assigned; volatile applies to the array reference,
		/// not to its elements.
		/// </summary>
		public volatile STATUS_INFO[] siNetworkDevice;
		public volatile int dwFirewallStatus;
		public volatile int dwAutoswitchFlag;
		public volatile int dwSwitchStatus;
		public volatile int dwFnF8Status;

		public DIAG_PC()
		{
			this.dwFirewallStatus = 0;
			this.dwAutoswitchFlag = 0;
			this.dwSwitchStatus = 0;
			this.dwFnF8Status = 0;
		}

		~DIAG_PC()
		{
			this.dwFirewallStatus = 0;
			this.dwAutoswitchFlag = 0;
			this.dwSwitchStatus = 0;
			this.dwFnF8Status = 0;
		}
	}//end DIAG_PC

	public struct STATUS_INFO : IDisposable, IComparable
	{
		public volatile int dwPriority;
		public volatile int dwType;
		public volatile int dwLinkSpeed;
		public volatile int dwErrorCode;
		public volatile bool IsUp;
		public volatile bool IsWiFi;
		public volatile bool IsEnabled;
		public volatile bool IsLimited;
		public volatile bool IsConnected;

		public volatile NetworkInterface NIC;
		public volatile string stDriverDescription;
		public volatile string stOperationalStatus;
		public volatile string stDeviceInstanceID;
		public volatile string stMatchingDeviceId;
		public volatile string stNetCfgInstanceId;
		public volatile string stDriverVersion;
		public volatile string stProviderName;
		public volatile string stDriverDate;
		public volatile string stName;
		public volatile string stInfo;
		public volatile string stLine1;
		public volatile string stMac;
		public volatile string stType;
		public volatile string stWiFi;

		public void Dispose()
		{
			this.stDriverDescription = null;
			this.stDeviceInstanceID = null;
			this.stNetCfgInstanceId = null;
			this.stMatchingDeviceId = null;
			this.stName = null;
			this.stOperationalStatus = null;
			this.stProviderName = null;
			this.stDriverVersion = null;
			this.stInfo = null;
			this.stLine1 = null;
			this.stMac = null;
			this.stType = null;
			this.stWiFi = null;
			this.dwPriority = 0;
			this.dwType = 0;
			this.dwLinkSpeed = 0;
			this.dwErrorCode = 0;
			this.IsUp = false;
			this.IsWiFi = false;
			this.IsEnabled = false;
			this.IsLimited = false;
			this.IsConnected = false;
			return;
		}

		/// <summary>
		/// Sorts in ascending order of dwPriority. On a tie, the shorter driver description comes
		/// first: "Wi-Fi" (5) against "Ethernet" (8) gives 5 - 8 = -3. A null description counts as
		/// length 0 on either side. Equal lengths fall back to an ordinal MAC
		/// comparison. obj must be a boxed STATUS_INFO, or the unboxing cast throws.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (this.dwPriority == ((STATUS_INFO)obj).dwPriority)
			{
				int thisLength = 0;
				int otherLength = 0;
				if (this.stDriverDescription != null)
				{
					thisLength = this.stDriverDescription.Length;
				}
				if (((STATUS_INFO)obj).stDriverDescription != null)
				{
					otherLength = ((STATUS_INFO)obj).stDriverDescription.Length;
				}
				if (thisLength - otherLength != 0)
				{
					return thisLength - otherLength;
				}
				return string.CompareOrdinal(this.stMac, ((STATUS_INFO)obj).stMac);
			}
			else
			{
				int dwPriority = this.dwPriority;
				int dwPriority2 = ((STATUS_INFO)obj).dwPriority;
				return dwPriority - dwPriority2;
			}
		}

		/// <summary>
		/// Does not read this; it works only on si and returns si with the registry details merged
		/// in, or unchanged when no subkey matches.
		/// </summary>
		public STATUS_INFO GetDeviceInstance(STATUS_INFO si)
		{
			STATUS_INFO result;
			// Class key for network adapters; each of its subkeys is examined as one installed
			// adapter driver.
			string name = "SYSTEM\\CurrentControlSet\\Control\\Class\\{4D36E972-E325-11CE-BFC1-08002BE10318}";
			string[] subKeyNames;
			using (RegistryKey classKey = Registry.LocalMachine.OpenSubKey(name))
			{
				// Read outside the try, so a failure to open the class key reaches the caller.
				subKeyNames = classKey.GetSubKeyNames();
				classKey.Close();
			}
			foreach (string subKeyName in subKeyNames)
			{
				// A fresh entry for each subkey keeps values from the previous subkey from
				// carrying into this one.
				STATUS_INFO entry = default(STATUS_INFO);
				name = "SYSTEM\\CurrentControlSet\\Control\\Class\\{4D36E972-E325-11CE-BFC1-08002BE10318}\\" + subKeyName;
				// A subkey that can't be opened, or that holds a non-string value, ends its
				// reading in the empty catch. Fields read before that point stay set. A missing
				// DriverDesc makes the entry be ignored.
				try
				{
					using (RegistryKey deviceKey = Registry.LocalMachine.OpenSubKey(name))
					{
						entry.stDriverDescription = (string)deviceKey.GetValue("DriverDesc");
						entry.stNetCfgInstanceId = (string)deviceKey.GetValue("NetCfgInstanceId");
						entry.stMatchingDeviceId = (string)deviceKey.GetValue("MatchingDeviceId");
						entry.stDriverVersion = (string)deviceKey.GetValue("DriverVersion");
						entry.stDriverDate = (string)deviceKey.GetValue("DriverDate");
						entry.stProviderName = (string)deviceKey.GetValue("ProviderName");
						// DeviceInstanceID is read only when the OS version is 6.1 or higher.
						if ((Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor > 0) || Environment.OSVersion.Version.Major > 6)
						{
							entry.stDeviceInstanceID = (string)deviceKey.GetValue("DeviceInstanceID");
						}
						deviceKey.Close();
					}
				}
				catch (Exception)
				{
				}
				if (entry.stDriverDescription != null)
				{
					// String equality by value; two nulls also match.
					if (si.stNetCfgInstanceId == entry.stNetCfgInstanceId)
					{
						// Only values present in the registry overwrite si, so fields that are
						// already set stay when the key lacks them.
						if (entry.stDriverDate != null)
						{
							si.stDriverDate = entry.stDriverDate;
						}
						if (entry.stDriverVersion != null)
						{
							si.stDriverVersion = entry.stDriverVersion;
						}
						if (entry.stProviderName != null)
						{
							si.stProviderName = entry.stProviderName;
						}
						if (entry.stMatchingDeviceId != null)
						{
							si.stMatchingDeviceId = entry.stMatchingDeviceId;
						}
						if (entry.stNetCfgInstanceId != null)
						{
							si.stNetCfgInstanceId = entry.stNetCfgInstanceId;
						}
						if (entry.stDeviceInstanceID != null)
						{
							si.stDeviceInstanceID = entry.stDeviceInstanceID;
						}
						{
							// The first matching subkey wins; later ones are not examined.
							result = si;
							return result;
						}
					}
				}
			}
			name = null;
			subKeyNames = null;
			result = si;
			return result;
		}
	}//end STATUS_INFO
}//end cfDiagEngine
