/*
 * Holds a registry key, a value name and a bit mask together as one record, set by the
 * constructor.
 */
using Microsoft.WindowsCE.Forms;
using SmsSyncLib.WindowsMobile.Telephony;

namespace SmsSyncLib.WindowsMobile.Status
{
	internal class RegistryValuePath
	{
		public int bitMask;
		public string key;
		public string valueName;

		/// <summary>
		/// Stores each argument exactly as given, with no checks for null or empty strings.
		/// </summary>
		public RegistryValuePath(string key, string valueName, int bitMask)
		{
			this.key = key;
			this.valueName = valueName;
			this.bitMask = bitMask;
		}
	}
}
