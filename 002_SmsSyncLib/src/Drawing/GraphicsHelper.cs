using System;
using System.Drawing;

namespace SmsSyncLib.Drawing
{
    /// <summary>
    /// Facts about the device's screen.
    /// </summary>
    public static class GraphicsHelper
    {
        /// <summary>
        /// Gets the horizontal resolution of the screen, in dots per inch.
        /// </summary>
        public static float DpiX
        {
            get
            {
                // A null window handle gives a Graphics for the whole screen.
                using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                {
                    return graphics.DpiX;
                }
            }
        }
    }
}
