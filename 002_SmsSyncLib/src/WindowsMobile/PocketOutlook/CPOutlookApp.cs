/*
 * Declares the Pocket Outlook application COM class, so that new CPOutlookApp() makes the runtime
 * create the native object from the class Guid and return a wrapper for it. Every member is a
 * bodiless explicit IPOutlookApp implementation that the runtime routes to the native interface,
 * so callers can reach the members only through an IPOutlookApp reference. The member list mirrors
 * the interface one for one, and any member added to the interface needs a matching member here or
 * the class does not compile.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	//=========================================================================
	// Main Pocket Outlook object
	//=========================================================================
	[ComImport, Guid("05058F23-20BE-11d2-8F18-0000F87A4335")]
	internal class CPOutlookApp : IPOutlookApp {
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern void IPOutlookApp.Logon(IntPtr hWnd);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern void IPOutlookApp.Logoff();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern void IPOutlookApp.get_Version(out String ppwszVersion);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern void IPOutlookApp.GetDefaultFolder(FolderType olFolder, out IFolder ppIFolder);
		/// <summary>
		/// The item comes back as Object. Casting it to an item interface such as IAppointment
		/// makes the runtime query the native object for that interface, and the cast throws
		/// InvalidCastException when the item does not support it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern void IPOutlookApp.CreateItem(ItemType olItem, out Object ppPOutlookItem);
		/// <summary>
		/// oid is the number an item reports through its get_Oid, so a stored item can be found
		/// again from that number alone.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern void IPOutlookApp.GetItemFromOid(Int32 oid, out Object ppPOutlookItem);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern void IPOutlookApp.get_HomeCity();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern void IPOutlookApp.put_HomeCity();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern void IPOutlookApp.get_VisitingCity();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern void IPOutlookApp.put_VisitingCity();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern void IPOutlookApp.get_CurrentCityIndex();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern void IPOutlookApp.put_CurrentCityIndex();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern void IPOutlookApp.ReceiveFromInfrared();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern void IPOutlookApp.get_OutlookCompatible(out Boolean pfCompat);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern void IPOutlookApp.GetTimeZoneFromIndex(Int32 cTimezone, out ITimeZone ppTz);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern void IPOutlookApp.GetTimeZoneInformationFromIndex();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern void IPOutlookApp.get_Application();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern void IPOutlookApp.SysFreeString();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern void IPOutlookApp.VariantTimeToSystemTime();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		extern void IPOutlookApp.SystemTimeToVariantTime();
		/// <summary>
		/// With PreserveSig in the flags, the HRESULT comes back as the return value, negative on
		/// failure, instead of being thrown.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
		extern Int32 IPOutlookApp.GetIDsFromNames(Int32 cPropNames, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] String[] rgszPropNames, Int32 ulFlags, out Int32 rgPropIDs);
	}	// class
}
