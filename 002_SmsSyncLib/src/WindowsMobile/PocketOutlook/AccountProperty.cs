/*
 * Names the native property identifiers of an e-mail account's settings. The native side matches
 * each member's explicit value, not its position, so members can be reordered but values must not
 * change. Most values are negative only because the identifier's top bit is set when it is read as
 * a signed int.
 */
using SmsSyncLib.WindowsCE;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    public enum AccountProperty {
        AgeFilter            = -2128412669,
        AlternativeSmtp      = -2128019425,
        AlternativeSmtpDomain= -2127953889,
        AlternativeSmtpEnabled = -2127888373,
        AlternativeSmtpRequireSsl = -2127822837,
        DisplayName          = 805371935,
        Domain               = -2128674785,
        FetchSize            = -2128543741,
        IncomingServer       = -2128281569,
        OutgoingServer       = -2128216033,
        RequireSsl           = -2128084981,
        SenderEmailAddress   = 203358239,
        SenderName           = 203030559,
        Signature            = -2129068001,
        SmtpAuthentication   = -2128347125,
        TransportName        = -2129199073,
        UseSignature         = -2129002485,
        AttachmentFetchSize  = -2128478205,
        SyncOnSend           = -2127233021,
        UseSignatureReplyForward = -2128936949,
        CheckInterval        = -2128609277,
        SyncManuallyWhenRoaming = -2127101949,
    }
}	// ns
