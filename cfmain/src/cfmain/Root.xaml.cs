/*
 * Reads the first command-line argument, defaulting to /doctor, and passes it through gates in
 * order: /help exits early, guests are refused, each running tray helper must expose its handle,
 * and a global named mutex marks the first instance. A later instance only records the command as
 * an OpenCommand code in the current user's registry and exits. The first instance opens the
 * window for the command and closes this root once it has loaded.
 */
using cfmain;
using cfMuiString;
using System;
using System.Diagnostics;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Net.NetworkInformation;
using System.Windows.Controls;
using System.ServiceProcess;
using Microsoft.Win32;
using System.Management;

namespace cfmain
{
	/// <summary>
	/// Interaction logic for Root.xaml.
	/// </summary>
	public partial class Root : Window
	{
		private static Mutex _mutex;
		
		/// <summary>
		/// 루트 윈도우의 생성자 함수 입니다.
		/// </summary>
		public Root()
		{
			// Index 0 is the program's own path, so the command is args[1], and any further
			// arguments are ignored.
			string[] args = System.Environment.GetCommandLineArgs();
			string cmd;
			if (args.Length > 1) {
				cmd = args[1];
			}
			else {
				cmd = "/doctor";
			}
			switch (cmd) {
				case "/help":
					cfMuiString.Help help = new cfMuiString.Help();
					help.Show();
					Environment.Exit(0);
					break;
			}

			// 기본 인증 수행 관리자 권한 게스트 권한 그룹 중복 실행 방지
			AppDomain.CurrentDomain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);
			// This cast depends on the SetPrincipalPolicy call just above, which makes
			// Thread.CurrentPrincipal a WindowsPrincipal.
			WindowsPrincipal WP = (WindowsPrincipal) Thread.CurrentPrincipal;
			if (WP.IsInRole( WindowsBuiltInRole.Guest)){
				MuiString ms = new MuiString();
				try {
					System.Windows.MessageBox.Show(ms.LoadString("IDS_WARNING_ADMIN"));
				}
				finally {
					if (ms != null)
						ms.Dispose();
				}
				Environment.Exit(0);
			}

			// 정상 실행상태가 아니면 종료
			Process[] clist = System.Diagnostics.Process.GetProcessesByName("ndstray");
			foreach(Process proc in clist ) {
				try {
					// Reading Handle throws if this process cannot open the helper process, and
					// that failure ends the launch with a warning.
					IntPtr h = proc.Handle;
					proc.Close();
				}
				catch( Exception e ) {

					MuiString ms = new MuiString();
					try {
						System.Windows.MessageBox.Show(ms.LoadString("IDS_WARNING_FUS") + e.Message);
					}
					finally {
						if (ms != null)
							ms.Dispose();
					}
					Environment.Exit(0);
				}
			}

			try {
				_mutex = new Mutex(false, "Global\\cfmain");
			}
			catch( Exception ) {

				MuiString ms = new MuiString();
				try {
					System.Windows.MessageBox.Show(ms.LoadString("IDS_WARNING_FUS"));
				}
				finally {
					if (ms != null)
						ms.Dispose();
				}
				Environment.Exit(0);
			}

			try {
				/* Already opened cfmain.exe */
				if (!_mutex.WaitOne(0, false)) {
					try {
						string strSubkey = "SOFTWARE\\SOLVIMEX\\ConfigFree\\";
						Microsoft.Win32.RegistryKey CFregKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strSubkey);

						// An argument other than these four writes nothing, and the exit in
						// finally still runs.
						switch(cmd) {
							case "/profile":
								CFregKey.SetValue("OpenCommand", 1);
								break;
							case "/doctor":
								CFregKey.SetValue("OpenCommand", 2);
								break;
							case "/radar":
								CFregKey.SetValue("OpenCommand", 3);
								break;
							case "/wps":
								CFregKey.SetValue("OpenCommand", 4);
								break;
						}
						CFregKey.Close();
					}
					catch( NullReferenceException ) {
					}
					finally {
						Environment.Exit(0);
					}
				}
			}
			catch {
				Environment.Exit(0);
			}

			switch (cmd) {
				case "/doctor":
					new Window1().Show();
					break;
				case "/profile":
					new Window3().Show();
					break;
				case "/radar":
					new Window2().Show();
					break;
				case "/wps":
					new Window2() { bWPS = true }.Show();
					break;
				default:
					new Window1().Show();
					break;
			}
			this.Loaded += new RoutedEventHandler(Root_Loaded);
		}
		
		/// <summary>
		/// Root only launches, so it closes itself once loaded, leaving the shown window open.
		/// </summary>
		private void Root_Loaded( System.Object sender, System.Windows.RoutedEventArgs e )
		{
			this.Close();
		}
	}
}
