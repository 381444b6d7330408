using System.Diagnostics;

namespace SharedLib
{
    class ProcessUtil
    {
        /// <summary>
        /// True when another process of the current process's name is running.
        /// </summary>
        public static bool IsAlreadyRunning()
        {
            var current = Process.GetCurrentProcess();
            foreach (var process in Process.GetProcessesByName(current.ProcessName))
            {
                if (process.Id != current.Id) return true;
            }
            return false;
        }
    }
}
