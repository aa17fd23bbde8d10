/*
 * Disposes an object only when it is not null, so callers can release optional resources without
 * their own null checks.
 */
using System;

namespace Controls.FenleRia.Controls
{
    public static class ControlsHelper
    {
        public static void DisposeObject(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
            }
        }
    }
}
