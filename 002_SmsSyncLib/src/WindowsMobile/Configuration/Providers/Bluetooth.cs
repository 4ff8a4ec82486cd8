using System;
using System.Xml;

namespace SmsSyncLib.WindowsMobile.Configuration.Providers
{	
    /// <summary>
    /// Used to configure the Bluetooth adapter.
    /// </summary>
	/// <example>
	/// To make a mobile device discoverable by other Bluetooth devices:
	/// <code>
	/// SmsSyncLib.WindowsMobile.Configuration.Providers.Bluetooth.Mode = 2;
	///  </code>
	/// </example>
	public static class Bluetooth
	{
		/// <summary>
		/// Gets or sets the Bluetooth connection mode.
		/// </summary>
		/// <value>An int indicating the Bluetooth connection mode.
		/// <list type="table">
		///     <listheader>
		///     <term>Value</term>
		///     <description>Description</description>
		///     </listheader>
		///     <item>
		///         <term>0</term>
		///         <description>
		///         BluetoothModePowerDown. Power down the Bluetooth adapter.
		///         </description>
		///     </item>
		///     <item>
		///         <term>1</term>
		///         <description>
		///         BluetoothModePowerUp. Power up the Bluetooth adapter.
		///         </description>
		///     </item>
		///     <item>
		///         <term>2</term>
		///         <description>
		///         BluetoothModeDiscoverable. Power up the Bluetooth adapter and 
		///         place it in discoverable mode so it can be found by other devices. 
		///         This is off by default for security reasons. 
		///         Even in discoverable mode it is still possible to block certain 
		///         Bluetooth devices at the global policy level.
		///         </description>
		///     </item>
		/// </list>
		/// </value>
		public static int Mode
		{
			get
			{
                // The query asks the provisioning service for the current BtMode value. The answer
                // is expected in the value attribute of the first characteristic's parm element.
                XmlDocument document = new XmlDocument();
                document.LoadXml("<wap-provisioningdoc>" +
                                    "<characteristic type=\"Bluetooth\">" +
                                    "<parm-query name=\"BtMode\"/>" +
                                    "</characteristic>" +
                                    "</wap-provisioningdoc>");
                XmlDocument result = ConfigurationManager.ProcessConfiguration(document,true);
                try 
                {
                    // A missing element or attribute, or a non-integer value, throws and returns
                    // 0. A failed query therefore reads the same as mode 0.
                    return int.Parse(result["wap-provisioningdoc"]["characteristic"]["parm"].Attributes["value"].InnerText);
                }
                catch { return 0; } 
			}
			set
			{
                // Only 0 to 2 get past this check, so the value inserted into the XML is always a
                // single digit.
                if (value < 0 || value > 2) throw new ArgumentOutOfRangeException("Value not valid for Mode property");
                XmlDocument document = new XmlDocument();
                document.LoadXml("<wap-provisioningdoc>" +
                                    "<characteristic type=\"Bluetooth\">" +
                                    "<parm name=\"BtMode\" value=\"" + value.ToString() + "\"/>" +
                                    "</characteristic>" +
                                    "</wap-provisioningdoc>");
                // The returned document is not read when setting, so the call has no success check
                // beyond exceptions.
                ConfigurationManager.ProcessConfiguration(document,false);
			}
		}
	}
}
