/*
 * The Mobile Broadband API (mbnapi) as a type-library import gives it, with only the members the
 * mobile broadband worker calls. Each interface keeps the Windows SDK's vtable order up to its
 * last called method; slots before a called method that nobody calls are declared with plain
 * types of the same native shape.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MbnApi
{
	/// <summary>
	/// The numbers must match the native enum, because the value is marshalled as its integer.
	/// </summary>
	public enum MBN_ACTIVATION_STATE
	{
		MBN_ACTIVATION_STATE_NONE = 0,
		MBN_ACTIVATION_STATE_ACTIVATED = 1,
	}

	/// <summary>
	/// Sequential layout mirrors the native struct field for field. Each BStr field is a BSTR
	/// pointer in native memory and a string here, so the field order must not change.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct MBN_PROVIDER
	{
		[MarshalAs(UnmanagedType.BStr)]
		public string providerID;
		public uint providerState;
		[MarshalAs(UnmanagedType.BStr)]
		public string providerName;
		public uint dataClass;
	}

	/// <summary>
	/// The field order must match the native capability struct. The uint fields carry native enum
	/// values or bit masks, as the comments on the first two name.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct MBN_INTERFACE_CAPS
	{
		public uint cellularClass;	// MBN_CELLULAR_CLASS
		public uint voiceClass;		// MBN_VOICE_CLASS
		public uint dataClass;
		[MarshalAs(UnmanagedType.BStr)]
		public string customDataClass;
		public uint gsmBandClass;
		public uint cdmaBandClass;
		[MarshalAs(UnmanagedType.BStr)]
		public string customBandClass;
		public uint smsCaps;
		public uint controlCaps;
		[MarshalAs(UnmanagedType.BStr)]
		public string deviceID;
		[MarshalAs(UnmanagedType.BStr)]
		public string manufacturer;
		[MarshalAs(UnmanagedType.BStr)]
		public string model;
		[MarshalAs(UnmanagedType.BStr)]
		public string firmwareInfo;
	}

	/// <summary>
	/// The interface is IUnknown-based, so its first member takes the slot after IUnknown's three
	/// methods. Without PreserveSig, a failing HRESULT becomes a COMException and each [out,
	/// retval] becomes the return value.
	/// </summary>
	[ComImport, Guid("DCBBBAB6-200D-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IMbnConnection
	{
		/// <summary>
		/// Each property getter takes one vtable slot, in declaration order.
		/// </summary>
		string ConnectionID { [return: MarshalAs(UnmanagedType.BStr)] get; }
		string InterfaceID { [return: MarshalAs(UnmanagedType.BStr)] get; }
		/// <summary>
		/// requestID names the request, and the connection completes after this call returns.
		/// </summary>
		void Connect(int connectionMode, [MarshalAs(UnmanagedType.LPWStr)] string strProfile, out uint requestID);
		void Disconnect(out uint requestID);
		void GetConnectionState(out MBN_ACTIVATION_STATE ConnectionState, [MarshalAs(UnmanagedType.BStr)] out string ProfileName);
	}

	[ComImport, Guid("DCBBBAB6-2001-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IMbnInterface
	{
		string InterfaceID { [return: MarshalAs(UnmanagedType.BStr)] get; }
		MBN_INTERFACE_CAPS GetInterfaceCapability();
		[return: MarshalAs(UnmanagedType.Interface)]
		object GetSubscriberInformation();
		int GetReadyState();
		/// <summary>
		/// This is a 16-bit value, where nonzero means the interface is in emergency mode.
		/// </summary>
		short InEmergencyMode();
		MBN_PROVIDER GetHomeProvider();
		/// <summary>
		/// The records in the safe array are unmarshalled as MBN_PROVIDER, so each element of the
		/// returned Array can be cast to that struct.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD, SafeArrayUserDefinedSubType = typeof(MBN_PROVIDER))]
		Array GetPreferredProviders();
		void SetPreferredProviders([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD, SafeArrayUserDefinedSubType = typeof(MBN_PROVIDER))] Array preferredProviders, out uint requestID);
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD, SafeArrayUserDefinedSubType = typeof(MBN_PROVIDER))]
		Array GetVisibleProviders(out uint age);
		void ScanNetwork(out uint requestID);
		/// <summary>
		/// Returns the connection object of this interface.
		/// </summary>
		IMbnConnection GetConnection();
	}

	[ComImport, Guid("DCBBBAB6-2003-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IMbnSignal
	{
		uint GetSignalStrength();
	}

	[ComImport, Guid("DCBBBAB6-2009-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IMbnRegistration
	{
		/// <summary>
		/// These ints hold the native enum values named in the trailing comments.
		/// </summary>
		int GetRegisterState();		// MBN_REGISTER_STATE
		int GetRegisterMode();		// MBN_REGISTER_MODE
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetProviderID();
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetProviderName();
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetRoamingText();
	}

	[ComImport, Guid("DCBBBAB6-201B-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IMbnInterfaceManager
	{
		/// <summary>
		/// interfaceID is passed as a null-terminated wide string.
		/// </summary>
		IMbnInterface GetInterface([MarshalAs(UnmanagedType.LPWStr)] string interfaceID);
		/// <summary>
		/// Each element is an IUnknown object that can be cast to IMbnInterface.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]
		Array GetInterfaces();
	}

	/// <summary>
	/// It shares IMbnInterfaceManager's GUID, so a cast to it asks for the same interface. CoClass
	/// lets C# write new MbnInterfaceManager() to create MbnInterfaceManagerClass.
	/// </summary>
	[ComImport, Guid("DCBBBAB6-201B-4BBB-AAEE-338E368AF6FA"), CoClass(typeof(MbnInterfaceManagerClass))]
	public interface MbnInterfaceManager : IMbnInterfaceManager
	{
	}

	/// <summary>
	/// The GUID is the class ID used to create the native manager. The InternalCall methods have no
	/// managed body, and the runtime routes each call to the COM object.
	/// </summary>
	[ComImport, Guid("BDFEE05B-4418-11DD-90ED-001C257CCFF1"), ClassInterface(ClassInterfaceType.None)]
	public class MbnInterfaceManagerClass : IMbnInterfaceManager, MbnInterfaceManager
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern IMbnInterface GetInterface([MarshalAs(UnmanagedType.LPWStr)] string interfaceID);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]
		public virtual extern Array GetInterfaces();
	}
}
