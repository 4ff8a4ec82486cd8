namespace SmsSyncLib.WindowsMobile.PocketOutlook.MessageInterception
{
    /// <summary>Specifies how a <see cref="MessagingCondition"/> compares a property with its value.</summary>
    /// <remarks>Stored in the registry as MatchType.</remarks>
    public enum MessagePropertyComparisonType
    {
        /// <summary>The property equals the value.</summary>
        Equal = 0,
        /// <summary>The property starts with the value.</summary>
        StartsWith = 1
    }
}
