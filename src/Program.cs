/*
 * Starts the calibration wizard as a single instance: if another process with the same name is
 * running, it is brought to the front and this one exits with code 1. Command-line arguments are
 * checked against the calibration status. With /AUTORUN the program exits quietly when the device
 * is missing or already calibrated, and any other argument is taken as a system name. When no name
 * is given, the model and BIOS version read through WMI are tried as image prefixes. In autorun
 * mode it can then wait for the user to go idle before opening the form, and any exception ends in
 * an error box and exit code 1.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices; // needed for communication with OS passed APIs
using System.Management; // need for getting system model information


namespace AccelCalibrationWizard
{
    /// <summary>
    /// Main class for entry point of Application
    /// </summary>
    static class Program
    {
        [DllImport("User32.dll")]
        public static extern void SetForegroundWindow(IntPtr hwnd);
        [DllImport("User32.dll")]
        static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);
        const int WS_SHOWNORMAL = 3;

        const string APP_EVENT_SOURCE = "Calibration Wizard App";
        const string APP_EVENT_LOG = "Application";

        #region Private Single Instance Methods
        /// <summary>
        /// Matches by process name only, so any process with the same executable name counts. The
        /// first other process found is brought to the foreground and true is returned.
        /// </summary>
        private static bool ExistRunningInstance()
        {
            // figure out the current process (instance) 
            // and then search if any other same-name process exists
            Process current = Process.GetCurrentProcess();
            Process[] processes = Process.GetProcessesByName(current.ProcessName);

            //Loop through all the processes with the same name
            foreach (Process process in processes)
            {
                //Ignore the current process
                if (process.Id != current.Id)
                {
                    //Bring the other process to the front (give focus)
                    SetForegroundWindow(process.MainWindowHandle);
                    return true;
                }
            }

            return false;
        }

        #endregion

        [STAThread]
        static int Main(string[] args)
        {
            #region single application instance handling
            if (ExistRunningInstance())
            {
                // Environment.Exit ends the process at once with exit code 1, so no form is shown.
                Environment.Exit(1);
            }
            #endregion single application instance handling

            string strRetrievedSysName = string.Empty;
            string strAutoCheckParam = "/AUTORUN";
            bool bAutoCheckEnabled = false;
            try
            {
                if (args.Length > 0)
                {
                    for (int i = 0; i < args.Length; i++)
                    {
                        // Queried once per argument, before the argument is inspected, so with no
                        // arguments it is never queried. -1 is treated as device missing, values
                        // above 0 as calibrated, and anything else as not yet calibrated.
                        int result = CalibrationManager.GetCalibrationStatus();
                        
                        // The comparison is ordinal and case-sensitive, so /autorun would be taken
                        // as a system name.
                        if (args[i].Equals(strAutoCheckParam))
                        {
                            bAutoCheckEnabled = true;
                            if (result == -1)
                            {
                                return 0;
                                // exit program now
                            }
                            else if (result > 0)
                            {
                                return 0;
                                // calibrated - exit program
                            }
                            else
                            {
                                // A not-yet-calibrated status gets one recheck after 2 seconds. If
                                // the device is still not calibrated, the loop moves on to the
                                // next argument and the wizard opens afterwards.
                                System.Threading.Thread.Sleep(2000);
                                result = CalibrationManager.GetCalibrationStatus();
                                if (result > 0)
                                {
                                    return 0;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            // Without /AUTORUN, a missing device is reported to the user and Main
                            // returns 0 without opening the wizard.
                            if (result == -1)
                            {
                                MessageBox.Show(AccelCalibrationWizard.Properties.Resources.err_XLR_Not_Found, 
                                    AccelCalibrationWizard.Properties.Resources.app_title,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                                return 0;
                            }
                            // Any other argument is the system name.
                            strRetrievedSysName = args[i];
                        }
                    }
                }

                // when no parameter passed from outside console, try to get system info internally
                if (strRetrievedSysName.Length == 0 || (bAutoCheckEnabled && strRetrievedSysName.Length == 0))
                {
                    // The condition above holds exactly when no system name came from the
                    // arguments, whatever bAutoCheckEnabled is.
                    string ModelName = null,
                            BiosVersion = null;
                    ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
                    // If there are several instances, the last one's value wins. A null property
                    // makes ToString throw, which is caught and turned into an empty string.
                    foreach (ManagementObject p in mc.GetInstances())
                    {
                        try
                        {
                            ModelName = p["Model"].ToString();
                        }
                        catch (Exception ex)
                        {
                            ModelName = string.Empty;
                        }
                    }

                    ManagementClass bios = new ManagementClass("Win32_BIOS");
                    foreach (ManagementObject p in bios.GetInstances())
                    {
                        try
                        {
                            BiosVersion = p["SMBIOSBIOSVersion"].ToString();
                        }
                        catch (Exception ex)
                        {
                            BiosVersion = string.Empty;
                        }
                    }
                    if (ModelName.Length > 0 || BiosVersion.Length > 0)
                    {
                        // Trailing spaces and NUL characters are cut so the values can be used in
                        // file names.
                        char[] delimiterChars = { ' ', '\0' };
                        ModelName = ModelName.TrimEnd(delimiterChars);// trim the space at the right hand
                        BiosVersion = BiosVersion.TrimEnd(delimiterChars); // trim the space at the right hand

                        string strPictureFile_model = System.Windows.Forms.Application.StartupPath
                                        + "\\"
                                        + AccelCalibrationWizard.Properties.Settings.Default.ImageFilePath
                                        + ModelName
                                        + AccelCalibrationWizard.Properties.Settings.Default.Xyz;
                        string strPictureFile_bios = System.Windows.Forms.Application.StartupPath
                                        + "\\"
                                        + AccelCalibrationWizard.Properties.Settings.Default.ImageFilePath
                                        + BiosVersion
                                        + AccelCalibrationWizard.Properties.Settings.Default.Xyz;

                        // The model name is preferred, and the BIOS version is used only if no
                        // model image exists. With neither image, the name stays empty and the
                        // form uses its default prefix.
                        if (File.Exists(strPictureFile_model))
                        {
                            strRetrievedSysName = ModelName;
                        }
                        else if (File.Exists(strPictureFile_bios))
                        {
                            strRetrievedSysName = BiosVersion;
                        }
                    }
                }

                int nWaitTimeSec = AccelCalibrationWizard.Properties.Settings.Default.IdleWaitTimeSec;
                // The idle wait happens only in autorun mode, and only for a positive setting.
                if (bAutoCheckEnabled && nWaitTimeSec > 0)
                {
                    WaitForSystemIdle(nWaitTimeSec);
                }
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // Blocks until the form closes; Main then returns 0.
                Application.Run(new CalibrationForm(strRetrievedSysName));
            }
            catch (Exception ex)
            {
                // Any exception from argument handling, the WMI queries or the form is shown to
                // the user, and Main returns 1.
                MessageBox.Show(ex.Message, AccelCalibrationWizard.Properties.Resources.app_title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return 1;
            }
            return 0;
        }

        #region waitForIdle() helper
        [DllImport("user32.dll")]
        private static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        // Struct we'll need to pass to the function
        // NOTE: sequential layout translates into C++ struct layout.
        [StructLayout(LayoutKind.Sequential)]
        internal struct LASTINPUTINFO
        {
            public uint cbSize;
            public uint dwTime;
        }

        /// <summary>
        /// waits for user idle time
        /// </summary>
        /// <param name="numberSec"></param>
        /// <returns> returns true if successful </returns>
        private static bool WaitForSystemIdle(int numberSec)
        {
            int sysUpTimeMs = 0;
            int lastInputTime = 0;
            int idleMs = 0;

            LASTINPUTINFO linput = new LASTINPUTINFO();
            // The API requires cbSize to hold the structure size, 8 bytes for two uints, before
            // the call.
            linput.cbSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(linput);
            linput.dwTime = 0;

            // In milliseconds, as are TickCount and dwTime. For numberSec = 30 the threshold is
            // 30000 ms, and input time is rechecked every 15000 ms.
            int thresholdMs = numberSec * 1000;

            // The loop also ends if GetLastInputInfo fails, and the method still returns true.
            while (GetLastInputInfo(ref linput))
            {
                sysUpTimeMs = Environment.TickCount;
                lastInputTime = (int)linput.dwTime;
                // Both values are 32-bit millisecond counts, so the int subtraction, in the
                // default unchecked context, still gives the right idle time across a tick-count
                // wraparound.
                idleMs = sysUpTimeMs - lastInputTime;

                // Example: with a 30000 ms threshold and 12000 ms of idle time, the loop waits. If
                // no input arrives, the next check after a 15000 ms sleep sees 27000 ms and waits
                // again. The check after that sees 42000 ms and leaves the loop.
                if (idleMs > thresholdMs)
                    break;

                // sleep half the time of the threshold time
                System.Threading.Thread.Sleep(thresholdMs / 2);
            }

            return true;
        }
        #endregion
    }
}
