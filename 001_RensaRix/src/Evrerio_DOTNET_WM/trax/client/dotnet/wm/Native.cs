using System;

namespace Evrerio_DOTNET_WM.wm.com.evrerio.trax.client.dotnet.wm
{
    /// <summary>
    /// System calls of Windows CE.
    /// </summary>
    public static class Native
    {
        /// <summary>
        /// Starts imageName with the arguments cmdLine (coredll CreateProcess). Windows CE ignores
        /// the attribute, environment, directory and startup arguments; no process information is
        /// returned.
        /// </summary>
        public static bool CreateProcess(string imageName, string cmdLine, IntPtr lpProcessAttributes, IntPtr lpThreadAttributes, bool fInheritHandles, int fdwCreate, IntPtr lpvEnvironment, IntPtr lpszCurDir, IntPtr lpsiStartInfo, IntPtr lppiProcInfo)
        {
            return global::StandIns.Coredll.CreateProcess(imageName, cmdLine);
        }
    }
}
