using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	//=========================================================================
	// Main Pocket Outlook object
	//=========================================================================
	[ComImport, Guid("05058F23-20BE-11d2-8F18-0000F87A4335")]
	internal class CPOutlookApp : IPOutlookApp {
		/// <summary>
		/// A new instance activates the COM class with this CLSID. The extern members have no
		/// managed body. They are explicit implementations, reachable only through an IPOutlookApp
		/// reference, and must cover every interface member.
		/// </summary>
		extern void IPOutlookApp.CreateItem(ItemType olItem, out Object ppPOutlookItem);
		extern void IPOutlookApp.get_CurrentCityIndex();
		extern void IPOutlookApp.get_HomeCity();
		extern void IPOutlookApp.get_OutlookCompatible(out Boolean pfCompat);
		extern void IPOutlookApp.get_Version(out String ppwszVersion);
		extern void IPOutlookApp.get_VisitingCity();
		extern void IPOutlookApp.GetDefaultFolder(FolderType olFolder, out IFolder ppIFolder);
		extern Int32 IPOutlookApp.GetIDsFromNames(Int32 cPropNames, String rgszPropNames, Int32 ulFlags, out Int32 rgPropIDs);
		extern void IPOutlookApp.GetItemFromOid(Int32 oid, out Object ppPOutlookItem);
		extern void IPOutlookApp.GetTimeZoneFromIndex(Int32 cTimezone, out ITimeZone ppTz);
		extern void IPOutlookApp.Logoff();
		extern void IPOutlookApp.Logon(IntPtr hWnd);
		extern void IPOutlookApp.put_CurrentCityIndex();
		extern void IPOutlookApp.put_HomeCity();
		extern void IPOutlookApp.put_VisitingCity();
		extern void IPOutlookApp.ReceiveFromInfrared();
	}	// class
}
