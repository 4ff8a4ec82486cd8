namespace SmsSyncLib.WindowsMobile.PocketOutlook.MessageInterception
{
    /// <summary>Called when a condition changes, so its owner can store it again.</summary>
    public delegate void ConditionChangedEventHandler();
}
