/*
 * Gives the hardware buttons of a Windows Mobile device names as System.Windows.Forms.Keys values,
 * so key-event handlers can compare a KeyCode against them.
 */
using System;
using System.Windows.Forms;

namespace SmsSyncLib.WindowsMobile.Forms
{
    /// <summary>
    /// Provides mobile-specific key codes.
    /// </summary>
    public static class MobileKeys
    {
        /// <summary>
        /// Most buttons reuse standard key codes (function keys F1 to F24, Escape, LWin), so
        /// KeyCode alone cannot tell Softkey1 from an F1 key on an attached keyboard, or Back from
        /// Escape.
        /// </summary>
        public const Keys Action         = Keys.F23;
        /// <summary>
        /// The fifteen hardware application buttons have the key codes 0xC1 to 0xCF, which no
        /// other key uses, so a handler can tell each of them apart.
        /// </summary>
        public const Keys App1           = (Keys)0xC1;
        public const Keys App2           = (Keys)0xC2;
        public const Keys App3           = (Keys)0xC3;
        public const Keys App4           = (Keys)0xC4;
        public const Keys App5           = (Keys)0xC5;
        public const Keys App6           = (Keys)0xC6;
        public const Keys App7           = (Keys)0xC7;
        public const Keys App8           = (Keys)0xC8;
        public const Keys App9           = (Keys)0xC9;
        public const Keys App10          = (Keys)0xCA;
        public const Keys App11          = (Keys)0xCB;
        public const Keys App12          = (Keys)0xCC;
        public const Keys App13          = (Keys)0xCD;
        public const Keys App14          = (Keys)0xCE;
        public const Keys App15          = (Keys)0xCF;
        public const Keys Back           = Keys.Escape;
        public const Keys Done           = Keys.F6;
        public const Keys DPad           = Keys.F21;
        public const Keys End            = Keys.F4;
        public const Keys EndAllDataCalls= Keys.F15;
        public const Keys Flip           = Keys.F17;
        /// <summary>
        /// Home shares the left Windows key code, so that key on an attached keyboard reads as
        /// Home.
        /// </summary>
        public const Keys Home           = Keys.LWin;
        public const Keys KeyLock        = Keys.F22;
        public const Keys Moji           = Keys.F7;
        public const Keys Pound          = Keys.F9;
        public const Keys Power          = Keys.F18;
        public const Keys Record         = Keys.F10;
        public const Keys RedKey         = Keys.F19;
        public const Keys Rocker         = Keys.F20;
        public const Keys Softkey1       = Keys.F1;
        public const Keys Softkey2       = Keys.F2;
        public const Keys SpeakerPhoneToggle = Keys.F16;
        public const Keys Star           = Keys.F8;
        public const Keys Symbol         = Keys.F11;
        public const Keys Talk           = Keys.F3;
        public const Keys VoiceDial      = Keys.F24;
        /// <summary>
        /// VolumeDown and Moji are both F7, and VolumeUp and Done are both F6. A handler that
        /// matches one also matches the other, and a switch cannot list both as case labels because
        /// duplicate constant case labels do not compile.
        /// </summary>
        public const Keys VolumeDown     = Keys.F7;
        public const Keys VolumeUp       = Keys.F6;
    }	// class
}	// ns
