// Stand-in for the KProtectProcess library, which protects the process on Windows only.
// Here SelfProtection makes the process ignore SIGTERM and UnLoadProtection restores the default.
using System;
using System.Runtime.InteropServices;

namespace KProtectProcess
{
    public class KProcess
    {
        private const int SIGTERM = 15;

        [DllImport("libc")]
        private static extern IntPtr signal(int signum, IntPtr handler);

        public static void SelfProtection()
        {
            signal(SIGTERM, new IntPtr(1));
        }

        public static void UnLoadProtection()
        {
            signal(SIGTERM, IntPtr.Zero);
        }
    }
}
