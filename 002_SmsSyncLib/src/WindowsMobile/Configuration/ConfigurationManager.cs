using System;
using System.Runtime.InteropServices;
using System.Xml;

namespace SmsSyncLib.WindowsMobile.Configuration
{
	/// <summary>
	/// Sends provisioning XML to the device's Configuration Manager.
	/// </summary>
	public static class ConfigurationManager
	{
		private const int CFGFLAG_PROCESS = 0x0001;
		private const int CFGFLAG_METADATA = 0x0002;

		/// <summary>
		/// The answer is a new string that the caller frees.
		/// </summary>
		[DllImport("aygshell.dll", CharSet = CharSet.Unicode)]
		private static extern int DMProcessConfigXML(string pszWXMLin, int dwFlags, out IntPtr ppszwXMLout);

		[DllImport("coredll.dll", CharSet = CharSet.Unicode)]
		private static extern IntPtr LocalFree(IntPtr hMem);

		/// <summary>
		/// Processes configDoc, with metadata true also asking for the metadata of its parms, and
		/// returns the Configuration Manager's answer.
		/// </summary>
		public static XmlDocument ProcessConfiguration(XmlDocument configDoc, bool metadata)
		{
			IntPtr answer;
			Marshal.ThrowExceptionForHR(DMProcessConfigXML(configDoc.OuterXml, metadata ? CFGFLAG_PROCESS | CFGFLAG_METADATA : CFGFLAG_PROCESS, out answer));
			try
			{
				XmlDocument result = new XmlDocument();
				result.LoadXml(Marshal.PtrToStringUni(answer));
				return result;
			}
			finally
			{
				// The SDK frees the answer with delete[], which on the device releases the same
				// process heap block as LocalFree.
				LocalFree(answer);
			}
		}
	}
}
