/*
 * Carries an integer error code, set once at construction, for event handlers.
 */
using System;

namespace Galratix
{
    public class GalratixEventArgs : EventArgs
    {
        public int ErrorCode { get; private set; }
        public GalratixEventArgs(int err_code)
        {
            this.ErrorCode = err_code;
        }
    }
}
