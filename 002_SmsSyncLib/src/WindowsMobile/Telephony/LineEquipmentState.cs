namespace SmsSyncLib.WindowsMobile.Telephony
{
	/// <summary>
	/// The radio's functionality level (LINEEQUIPSTATE_* in extapi.h).
	/// </summary>
	public enum LineEquipmentState
	{
	}
}
