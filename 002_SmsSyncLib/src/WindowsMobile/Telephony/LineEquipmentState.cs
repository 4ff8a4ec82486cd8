namespace SmsSyncLib.WindowsMobile.Telephony
{
	/// <summary>
	/// The radio's functionality level (LINEEQUIPSTATE_* in extapi.h).
	/// </summary>
	public enum LineEquipmentState
	{
		/// <summary>Minimum power: radio off.</summary>
		Minimum = 1,
		/// <summary>Receive only.</summary>
		ReceiveOnly = 2,
		/// <summary>Transmit only.</summary>
		TransmitOnly = 3,
		/// <summary>Neither transmit nor receive.</summary>
		NoTransmitReceive = 4,
		/// <summary>Full functionality.</summary>
		Full = 5,
	}
}
