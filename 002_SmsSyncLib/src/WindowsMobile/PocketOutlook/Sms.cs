using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// A send handle of the SMS text protocol (sms.dll).
    /// </summary>
    internal sealed class Sms
    {
        private const int SMS_MODE_SEND = 2;
        private const int SMSAT_UNKNOWN = 0;
        private const int SMSAT_INTERNATIONAL = 1;
        private const int PS_MESSAGE_OPTION_STATUSREPORT = 2;
        private const int SMSDE_OPTIMAL = 0;
        private const int SMS_OPTION_DELIVERY_NONE = 0;

        private IntPtr handle;

        [DllImport("sms.dll", CharSet = CharSet.Unicode)]
        private static extern int SmsOpen(string ptsMessageProtocol, int dwMessageModes, out IntPtr psmshHandle, IntPtr phMessageAvailableEvent);

        [DllImport("sms.dll", CharSet = CharSet.Unicode)]
        private static extern int SmsSendMessage(IntPtr smshHandle, IntPtr psmsaSMSCAddress, byte[] psmsaDestinationAddress, IntPtr pstValidityPeriod,
            byte[] pbData, int dwDataSize, byte[] pbProviderSpecificData, int dwProviderSpecificDataSize,
            int smsdeDataEncoding, int dwOptions, out int psmsmidMessageID);

        [DllImport("sms.dll", CharSet = CharSet.Unicode)]
        private static extern int SmsClose(IntPtr smshHandle);

        internal Sms()
        {
            int hResult = SmsOpen("Microsoft Text SMS Protocol", SMS_MODE_SEND, out handle, IntPtr.Zero);
            if (hResult != 0)
                Utilities.ThrowCorrectSmsException(hResult);
        }

        /// <summary>
        /// Sends text to address (UTF-16, the encoding left to the protocol). Returns the HRESULT.
        /// </summary>
        internal int SendMessage(string address, string text, bool deliveryReport, int messageClass, out int messageId)
        {
            // SMS_ADDRESS: address type, then the number as 256 UTF-16 characters.
            byte[] destination = new byte[4 + 512];
            BitConverter.GetBytes(address.StartsWith("+") ? SMSAT_INTERNATIONAL : SMSAT_UNKNOWN).CopyTo(destination, 0);
            Encoding.Unicode.GetBytes(address).CopyTo(destination, 4);

            // TEXT_PROVIDER_SPECIFIC_DATA: message options, then the message class; the rest
            // (replace option, header data, EMS flag, protocol id) stays 0.
            byte[] providerData = new byte[164];
            BitConverter.GetBytes(deliveryReport ? PS_MESSAGE_OPTION_STATUSREPORT : 0).CopyTo(providerData, 0);
            BitConverter.GetBytes(messageClass).CopyTo(providerData, 4);

            byte[] data = Encoding.Unicode.GetBytes(text);
            return SmsSendMessage(handle, IntPtr.Zero, destination, IntPtr.Zero, data, data.Length,
                providerData, providerData.Length, SMSDE_OPTIMAL, SMS_OPTION_DELIVERY_NONE, out messageId);
        }

        internal void Close()
        {
            SmsClose(handle);
            handle = IntPtr.Zero;
        }
    }
}
