using System;
using System.Windows.Forms;

namespace SmsSyncLib.WindowsMobile.Forms
{
    /// <summary>
    /// Provides mobile-specific key codes.
    /// </summary>
    public static class MobileKeys
    {
        public const Keys Action         = Keys.F23;
        /// <summary>
        /// The fifteen App constants cycle through only four values: Keys.Clear (12), Keys.Return
        /// (13), RButton|MButton|Back (2|4|8 = 14) and LButton|RButton|MButton|Back (15). App1,
        /// App5, App9 and App13 are therefore equal, and a switch cannot hold two of them as cases.
        /// </summary>
        public const Keys App1           = Keys.Return;
        public const Keys App2           = Keys.RButton | Keys.MButton | Keys.Back;
        public const Keys App3           = Keys.LButton | Keys.RButton | Keys.MButton | Keys.Back;
        public const Keys App4           = Keys.Clear;
        public const Keys App5           = Keys.Return;
        public const Keys App6           = Keys.RButton | Keys.MButton | Keys.Back;
        public const Keys App7           = Keys.LButton | Keys.RButton | Keys.MButton | Keys.Back;
        public const Keys App8           = Keys.Clear;
        public const Keys App9           = Keys.Return;
        public const Keys App10          = Keys.RButton | Keys.MButton | Keys.Back;
        public const Keys App11          = Keys.LButton | Keys.RButton | Keys.MButton | Keys.Back;
        public const Keys App12          = Keys.Clear;
        public const Keys App13          = Keys.Return;
        public const Keys App14          = Keys.RButton | Keys.MButton | Keys.Back;
        public const Keys App15          = Keys.LButton | Keys.RButton | Keys.MButton | Keys.Back;
        public const Keys Back           = Keys.Escape;
        /// <summary>
        /// Done and VolumeUp both equal Keys.F6, and Moji and VolumeDown both equal Keys.F7, so a
        /// key handler cannot tell these pairs apart.
        /// </summary>
        public const Keys Done           = Keys.F6;
        public const Keys DPad           = Keys.F21;
        public const Keys End            = Keys.F4;
        public const Keys EndAllDataCalls= Keys.F15;
        public const Keys Flip           = Keys.F17;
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
        public const Keys VolumeDown     = Keys.F7;
        public const Keys VolumeUp       = Keys.F6;
    }	// class
}	// ns
