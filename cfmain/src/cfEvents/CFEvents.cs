/*
 * Publishers call an On method on a shared cfEvent instance with any payload. That method wraps
 * the payload in a new cfEventArgs and synchronously invokes every subscriber of the matching
 * event, passing the cfEvent as sender. With no subscribers the call does nothing.
 */
using System;

namespace cfEvents
{
	public class cfEventArgs: EventArgs
	{
		private object msg;

		public cfEventArgs(object messageData)
		{
			msg = messageData;
		}

		/// <summary>
		/// Handlers get the payload as object and must cast it. The setter lets one handler replace
		/// the payload for later handlers in the same raise, since they all share one args
		/// instance.
		/// </summary>
		public	 object Message
		{
			get { return msg; }
			set { msg = value; }
		}
	}

	public class cfEvent
	{
		/// <summary>
		/// Each event is raised only by its matching On method below.
		/// </summary>
		public event EventHandler<cfEventArgs> DeviceChange;
		public event EventHandler<cfEventArgs> ProfileChangeStart;
		public event EventHandler<cfEventArgs> ProfileChangeFinish;
		public event EventHandler<cfEventArgs> SettingChange;
		public event EventHandler<cfEventArgs> Paint;
		public event EventHandler<cfEventArgs> InetScanFinished;
		public event EventHandler<cfEventArgs> DisplayChange;

		public void OnDeviceChange(object val)
		{
			// Copying the event to a local before the null check stops a handler removed on
			// another thread from turning the call into a null invocation. Every On method uses
			// this pattern.
			EventHandler<cfEventArgs> handler = DeviceChange;

			if (handler != null)
			{
				// Handlers run in subscription order on the caller's thread. An exception in one
				// skips the rest and reaches the caller.
				handler(this, new cfEventArgs(val));
			}
		}

		public void OnProfileChangeStart(object val)
		{
			EventHandler<cfEventArgs> handler = ProfileChangeStart;

			if (handler != null)
			{
				handler(this, new cfEventArgs(val));
			}
		}

		public void OnProfileChangeFinish(object val)
		{
			EventHandler<cfEventArgs> handler = ProfileChangeFinish;

			if (handler != null)
			{
				handler(this, new cfEventArgs(val));
			}
		}

		public void OnSettingChange(object val)
		{
			EventHandler<cfEventArgs> handler = SettingChange;

			if (handler != null)
			{
				handler(this, new cfEventArgs(val));
			}
		}

		public void OnPaint(object val)
		{
			EventHandler<cfEventArgs> handler = Paint;

			if (handler != null)
			{
				handler(this, new cfEventArgs(val));
			}
		}

		public void OnInetScanFinished(object val)
		{
			EventHandler<cfEventArgs> handler = InetScanFinished;

			if (handler != null)
			{
				handler(this, new cfEventArgs(val));
			}
		}

		public void OnDisplayChange(object val)
		{
			EventHandler<cfEventArgs> handler = DisplayChange;

			if (handler != null)
			{
				handler(this, new cfEventArgs(val));
			}
		}
	}
}
