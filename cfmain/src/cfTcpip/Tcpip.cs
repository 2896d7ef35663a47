/*
 * Collects a readable status report for one network adapter, chosen by its interface Id.
 * GetNicInfo finds the matching adapter and builds stInfo from its MAC address. When the adapter
 * is up, it also adds its addresses and servers to stInfo. It builds stLine1 from the adapter's
 * status, its type and a link speed taken from a native library. It also sets the connection and
 * automatic private addressing flags, which keep their values across calls until Dispose clears
 * them. ToKMGT and ToKMGT2 shorten numbers with unit letters, and GetNicInfo uses ToKMGT2 for the
 * link speed.
 */
using System;
using System.Windows.Automation;
using System.ServiceProcess;
using System.Runtime.InteropServices;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Net;
using System.Net.NetworkInformation;
namespace cfTcpip
{
	public class Tcpip : IDisposable
	{
		/// <summary>
		/// Native call that takes the adapter's Id as an ANSI string and returns its speed as an
		/// int; GetNicInfo widens it to long and formats it with ToKMGT2.
		/// </summary>
		[DllImport("CFWRPAR_CS.dll", EntryPoint = "GetLinkSpeedEx")]
		private static extern int GetLinkSpeedEx([In, MarshalAs(UnmanagedType.LPStr)] string csNetCfgInstanceId);

		/// <summary>
		/// Set true only in GetNicInfo, when the adapter is up and has a unicast address that
		/// passes the length test and is neither 169.254.x.x nor IPv6 link-local; nothing but
		/// Dispose sets it back to false.
		/// </summary>
		public bool IsIpConnected;
		public bool IsApipa;
		public string stOperationalStatus;
		public string stLine1;
		public string stInfo;
		public string stMac;
		public long LinkSpeed;

		public void Dispose()
		{
			this.IsIpConnected = false;
			this.IsApipa = false;
			this.stLine1 = null;
			this.stInfo = null;
			this.stMac = null;
			this.LinkSpeed = 0L;
			return;
		}

		/// <summary>
		/// Scans all interfaces and fills the fields from the one whose Id equals Id; if none
		/// matches, every field keeps its previous value. Call Dispose before reusing an instance,
		/// since IsIpConnected is never cleared here.
		/// </summary>
		public void GetNicInfo(string Id)
		{
			NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
			if (networkInterfaces == null)
			{
				return;
			}
			foreach (NetworkInterface networkInterface in networkInterfaces)
			{
				if (networkInterface.Id == Id)
				{
					using (cfMuiString.MuiString nicInfoMuiString = new cfMuiString.MuiString())
					{
						// stInfo restarts here with the MAC line, so text from an earlier call is
						// dropped; PhysicalAddress.ToString gives the hex bytes without
						// separators.
						this.stInfo = nicInfoMuiString.LoadString("IDS_DOCTOR_MACADDRESS") + " " + networkInterface.GetPhysicalAddress().ToString() + "\n";
						this.stMac = networkInterface.GetPhysicalAddress().ToString();
						IPInterfaceProperties iPProperties = networkInterface.GetIPProperties();
						if (networkInterface.OperationalStatus == OperationalStatus.Up && iPProperties != null)
						{
							foreach (UnicastIPAddressInformation unicastIPAddressInformation in iPProperties.UnicastAddresses)
							{
								// Each unicast address adds one address line and one mask line.
								this.stInfo = this.stInfo + nicInfoMuiString.LoadString("IDS_DOCTOR_IPADDRESS") + " " + unicastIPAddressInformation.Address.ToString() + "\n" + nicInfoMuiString.LoadString("IDS_DOCTOR_SUBNETADDRESS") + " " + unicastIPAddressInformation.IPv4Mask + "\n";
							}
							foreach (IPAddress dnsAddress in iPProperties.DnsAddresses)
							{
								this.stInfo = this.stInfo + nicInfoMuiString.LoadString("IDS_DOCTOR_DNS") + " " + dnsAddress.ToString() + "\n";
							}
							foreach (IPAddress dhcpAddress in iPProperties.DhcpServerAddresses)
							{
								this.stInfo = this.stInfo + nicInfoMuiString.LoadString("IDS_DOCTOR_DHCP") + " " + dhcpAddress.ToString() + "\n";
							}
							foreach (GatewayIPAddressInformation gatewayIPAddressInformation in iPProperties.GatewayAddresses)
							{
								this.stInfo = this.stInfo + nicInfoMuiString.LoadString("IDS_DOCTOR_GETEWAY") + " " + gatewayIPAddressInformation.Address.ToString() + "\n";
							}
							foreach (IPAddress winsAddress in iPProperties.WinsServersAddresses)
							{
								this.stInfo = this.stInfo + nicInfoMuiString.LoadString("IDS_DOCTOR_WINS") + " " + winsAddress.ToString() + "\n";
							}
							// Second pass over the same addresses, this time only to decide
							// connectivity.
							foreach (UnicastIPAddressInformation unicastAddress in iPProperties.UnicastAddresses)
							{
								if (unicastAddress.Address.ToString().Length > 7 && !unicastAddress.Address.ToString().StartsWith("169.254.") && !unicastAddress.Address.IsIPv6LinkLocal)
								{
									this.IsIpConnected = true;
								}
							}
							iPProperties = null;
						}
						using (cfMuiString.MuiString muiString = new cfMuiString.MuiString())
						{
							// The status word comes from the second string loader, while the label
							// comes from the first.
							if (networkInterface.OperationalStatus == OperationalStatus.Up)
							{
								this.stLine1 = nicInfoMuiString.LoadString("IDS_DOCTOR_ADAPTER_STATUS") + " " + muiString.LoadString("IDS_UP") + "\n";
							}
							else
							{
								this.stLine1 = nicInfoMuiString.LoadString("IDS_DOCTOR_ADAPTER_STATUS") + " " + muiString.LoadString("IDS_DOWN") + "\n";
							}
						}
						this.stLine1 += nicInfoMuiString.LoadString("IDS_DOCTOR_ADAPTER_TYPE") + " ";
						// The type is matched by its enum text. The value 243 is matched as the
						// digits its ToString yields and is shown as WWAN. Any other type prints
						// its enum name.
						if (networkInterface.NetworkInterfaceType.ToString().Equals("Wireless80211"))
						{
							this.stLine1 += nicInfoMuiString.LoadString("IDS_WIFI");
						}
						else if (networkInterface.NetworkInterfaceType.ToString().Equals("243"))
						{
							this.stLine1 += nicInfoMuiString.LoadString("IDS_WWAN");
						}
						else
						{
							this.stLine1 += networkInterface.NetworkInterfaceType.ToString();
						}
						this.stLine1 += "\n";
						this.stOperationalStatus = networkInterface.OperationalStatus.ToString();
						if (networkInterface.OperationalStatus == OperationalStatus.Up)
						{
							// Speed is read only while the adapter is up; when it is down,
							// LinkSpeed keeps its last value and no speed line is added.
							this.LinkSpeed = Tcpip.GetLinkSpeedEx(networkInterface.Id);
							this.stLine1 = this.stLine1 + nicInfoMuiString.LoadString("IDS_DOCTOR_LINK_SPEED") + " " + this.ToKMGT2(this.LinkSpeed) + "bps\n";
						}
						if (networkInterface.Supports(NetworkInterfaceComponent.IPv4))
						{
							IPInterfaceProperties iPProperties2 = networkInterface.GetIPProperties();
							IPv4InterfaceProperties iPv4Properties = iPProperties2.GetIPv4Properties();
							if (iPv4Properties != null)
							{
								iPProperties2 = null;
								// APIPA counts only when it is both active and enabled; if the
								// IPv4 properties are null, the flag keeps its previous value.
								this.IsApipa = (iPv4Properties.IsAutomaticPrivateAddressingActive && iPv4Properties.IsAutomaticPrivateAddressingEnabled);
							}
						}
					}
				}
			}
			networkInterfaces = null;
		}

		/// <summary>
		/// Divides by powers of 1000 with integer division, so 1,500,000 gives "1 M" and 999 gives
		/// "999" with no unit.
		/// </summary>
		public string ToKMGT(long i)
		{
			if (i >= 1000000000000L)
			{
				return (i / 1000000000000L).ToString() + " T";
			}
			if (i >= 1000000000L)
			{
				return (i / 1000000000L).ToString() + " G";
			}
			if (i >= 1000000L)
			{
				return (i / 1000000L).ToString() + " M";
			}
			if (i >= 1000L)
			{
				return (i / 1000L).ToString() + " K";
			}
			return i.ToString();
		}

		/// <summary>
		/// Scales by 10^4, 10^7 and 10^10 for M, G and T, each a step of 1000 apart, so 10,000
		/// already reads as 1 M. For example, 540,000 gives "54 M", 10,000,000 gives "1 G", and
		/// 5,000 gives "5000K" with no space.
		/// </summary>
		public string ToKMGT2(long i)
		{
			if (i >= 10000000000L)
			{
				return (i / 10000000000L).ToString() + " T";
			}
			if (i >= 10000000L)
			{
				return (i / 10000000L).ToString() + " G";
			}
			if (i >= 10000L)
			{
				return (i / 10000L).ToString() + " M";
			}
			return i.ToString() + "K";
		}
	}//end Tcpip
}//end cfTcpip
