/*
 * Declares the GUIDs, result codes and COM interop interfaces used to offer the browser a custom
 * security manager. A QueryService call with SID_SProfferService returns an IProfferService. Its
 * ProfferService method registers a provider whose QueryService returns a typed
 * IInternetSecurityManager. Every method is PreserveSig, so results come back as int codes rather
 * than exceptions.
 */
using System;
using System.Runtime.InteropServices;

namespace RssGet
{
	/// <summary>
	/// COM は、WebControl がブラウザにセキュリティマネージャを提供するための宣言です。
	/// </summary>
	public class COM
	{
		public static Guid IID_IProfferService = new Guid("cb728b20-f786-11ce-92ad-00aa00a74cd0");
		/// <summary>
		/// The service ID equals the interface ID, so the same Guid value fills both the
		/// guidService and riid arguments when asking for the proffer service.
		/// </summary>
		public static Guid SID_SProfferService = new Guid("cb728b20-f786-11ce-92ad-00aa00a74cd0");
		public static Guid IID_IInternetSecurityManager = new Guid("79eac9ee-baf9-11ce-8c82-00aa004ba90b");

		/// <summary>
		/// unchecked is required because 0x80004002 is above int.MaxValue; the cast keeps the bit
		/// pattern and gives the negative HRESULT that COM returns.
		/// </summary>
		public const int E_NOINTERFACE = unchecked((int)0x80004002);
		public const int INET_E_DEFAULT_ACTION = unchecked((int)0x800C0011);
		public const int URLPOLICY_ALLOW = 0x00;

		public enum URLZONE
		{
			URLZONE_LOCAL_MACHINE = 0
		}

		[ComImport, Guid("6d5140c1-7436-11ce-8034-00aa006009fa"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IServiceProvider
		{
			/// <summary>
			/// PreserveSig hands back the HRESULT as an int instead of throwing, so callers must
			/// test for 0 themselves.
			/// </summary>
			[PreserveSig]
			int QueryService(ref Guid guidService, ref Guid riid, [MarshalAs(UnmanagedType.Interface)] out object ppvObject);
		}

		/// <summary>
		/// It has the same GUID as IServiceProvider, so COM sees one interface. Only the managed
		/// type of the out parameter differs, which lets the marshaller return an
		/// IInternetSecurityManager instead of a plain object.
		/// </summary>
		[ComImport, Guid("6d5140c1-7436-11ce-8034-00aa006009fa"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IServiceProviderForIInternetSecurityManager
		{
			[PreserveSig]
			int QueryService(ref Guid guidService, ref Guid riid, out IInternetSecurityManager ppvObject);
		}

		[ComImport, Guid("cb728b20-f786-11ce-92ad-00aa00a74cd0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IProfferService
		{
			[PreserveSig]
			int ProfferService(ref Guid guidService, IServiceProviderForIInternetSecurityManager psp, ref int cookie);
		}

		[ComImport, Guid("79eac9ed-baf9-11ce-8c82-00aa004ba90b"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IInternetSecurityMgrSite
		{
		}

		/// <summary>
		/// For InterfaceIsIUnknown declarations the method order must match the native vtable, so
		/// members here must not be reordered or removed.
		/// </summary>
		[ComImport, Guid("79eac9ee-baf9-11ce-8c82-00aa004ba90b"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IInternetSecurityManager
		{
			[PreserveSig]
			int SetSecuritySite([In] IInternetSecurityMgrSite pSite);
			[PreserveSig]
			int GetSecuritySite([Out] IInternetSecurityMgrSite pSite);
			[PreserveSig]
			int MapUrlToZone([In, MarshalAs(UnmanagedType.LPWStr)] string pwszUrl, out int pdwZone, int dwFlags);
			[PreserveSig]
			int GetSecurityId([MarshalAs(UnmanagedType.LPWStr)] string pwszUrl, [MarshalAs(UnmanagedType.LPArray)] byte[] pbSecurityId, ref uint pcbSecurityId, uint dwReserved);
			[PreserveSig]
			int ProcessUrlAction([In, MarshalAs(UnmanagedType.LPWStr)] string pwszUrl, int dwAction, out byte pPolicy, int cbPolicy, byte pContext, int cbContext, int dwFlags, int dwReserved);
			[PreserveSig]
			int QueryCustomPolicy([In, MarshalAs(UnmanagedType.LPWStr)] string pwszUrl, ref Guid guidKey, byte ppPolicy, int pcbPolicy, byte pContext, int cbContext, int dwReserved);
			[PreserveSig]
			int SetZoneMapping(int dwZone, [In, MarshalAs(UnmanagedType.LPWStr)] string lpszPattern, int dwFlags);
			[PreserveSig]
			int GetZoneMappings(int dwZone, out UCOMIEnumString ppenumString, int dwFlags);
		}
	}
}
