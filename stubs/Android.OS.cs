// Stand-in for Xamarin's Android.OS (Mono.Android), which can't be had here.
namespace Android.OS
{
    /// <summary>
    /// Holds no values, unlike Android's key-value Bundle.
    /// </summary>
    public class Bundle
    {
    }

    public static class Process
    {
        public static int MyPid()
        {
            return System.Environment.ProcessId;
        }

        public static void KillProcess(int pid)
        {
            System.Diagnostics.Process.GetProcessById(pid).Kill();
        }
    }
}
