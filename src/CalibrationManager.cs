/*
 * Wraps AccelerometerUtils to calibrate the X, Y and Z axes and to set insensitivity, and
 * coordinates with another process through three named system events. A single instance comes from
 * GetCM, and callers should check IsReady before use. The expected order is StartCalibration,
 * which waits until the stop event is signalled, then CalibrateAxis per axis, then EndCalibration,
 * which sets the start event. Dispose then sets the exit event and asks the application to close.
 * GetCalibrationStatus is static and queries the device separately through its own COM object.
 */
using System;
using HidAccelerometer;
using System.Diagnostics;
using System.Threading;
using AlwaysAwareSvcUtility;

namespace AccelCalibrationWizard
{
    /// <summary>
    /// Member function for accelerometer callibration.
    /// </summary>
    public class CalibrationManager : IAccelDataEndpoint, IDisposable
    {
        /// <summary>
        /// Shared instance, created lazily inside GetCM's lock.
        /// </summary>
        private static CalibrationManager moCM;
        private AccelerometerUtils moAccelUtils;
        /// <summary>
        /// True only when the accelerometer was ready at construction and all three named events
        /// could be opened or created.
        /// </summary>
        private bool mbEvtReady = false;

        //IPC handle to auto signal alwaysawaresvc to stop and start during calibration
        private EventWaitHandle mServiceStopEvent;
        private EventWaitHandle mServiceStartEvent;
        private EventWaitHandle mServiceExitEvent;
        /// <summary>
        /// These names are shared with the other process, so changing any of them breaks the
        /// handshake.
        /// </summary>
        private string XLRSVC_STOP_EVENT_NAME = "XLRSVC_STOP_EVT";
        private string XLRSVC_START_EVENT_NAME = "XLRSVC_START_EVT";
        private string XLRSVC_EXIT_EVENT_NAME = "XLRSVC_EXIT_EVT";
        private string AASVC_MGR_APP = "WizardSvcCmdMgr";
        /// <summary>
        /// Milliseconds. The value is used both as the stop-event wait and as the sleep after it,
        /// so each failed pass in StartCalibration takes about 20000 + 20000 = 40 seconds.
        /// </summary>
        private int XLRWAIT_TIMEOUT = 20000;

        /// <summary>
        /// Hex strings parsed by GetCalibrationStatus. For example, "1A2B" parses to 6699. They can
        /// be reassigned before that call.
        /// </summary>
        public static string VendorId = AccelerometerConstants.DEFAULT_ACCEL_VID;
        public static string ProductId = AccelerometerConstants.DEFAULT_ACCEL_PID;

        /// <summary>
        /// The events are opened only when the accelerometer is ready. Otherwise mbEvtReady stays
        /// false, and StartCalibration and EndCalibration return false.
        /// </summary>
        private CalibrationManager()
        {
            moAccelUtils = new AccelerometerUtils(this);            
            if (moAccelUtils.IsReady)
            {
                mbEvtReady = Init();
            }
        }

        public bool IsReady
        {
            get
            {
                return (mbEvtReady && moAccelUtils.IsReady);
            }
        }

        /// <summary>
        /// Matches only the exact uppercase strings "X", "Y" and "Z". Lowercase, null or any other
        /// value gives false.
        /// </summary>
        public bool PositionCalibrated(string pos)
        {
            bool isCalib = false;
            switch (pos)
            {
                case "X": isCalib = moAccelUtils.IsXCalibrated();
                    break;

                case "Y": isCalib = moAccelUtils.IsYCalibrated();
                    break;

                case "Z": isCalib = moAccelUtils.IsZCalibrated();
                    break;

                default: isCalib = false;
                    break;
            }
            return isCalib;
        }

        /// <summary>
        /// Exceptions from the calibration call are swallowed, so an axis that failed and an
        /// unknown axis both give false.
        /// </summary>
        public bool CalibrateAxis(string axis)
        {
            bool result = false;
            try
            {
                switch (axis)
                {

                    case "X" :
                    result = moAccelUtils.CalibrateAxisX();
                    break;

                    case "Y" :
                    result = moAccelUtils.CalibrateAxisY();
                    break;

                    case "Z" :
                    result = moAccelUtils.CalibrateAxisZ();
                    break;

                    default :
                    result = false;
                    break;
                }
            }
            catch
            {
            }
            return result;
        }

        public void SetInsensitivity(int insensitivity)
        {
             this.moAccelUtils.SetInsensitivity(insensitivity);
        }

        public int GetInsensitivity()
        {
            return this.moAccelUtils.GetInsensitivity();
        }

        public void SetWakeInsensitivity(int wakeInsensitivity)
        {
            this.moAccelUtils.SetWakeInsensitivity(wakeInsensitivity);
        }

        public bool IsCalibrated()
        {
            return this.moAccelUtils.IsCalibrated();
        }

        private bool Init()
        {
            try
            {
                // The stop event is auto-reset, so each successful wait in StartCalibration
                // consumes one signal. The start and exit events are manual-reset and stay
                // signalled once set. Each constructor opens the event if another process already
                // created it under that name.
                mServiceStopEvent = new EventWaitHandle(false, EventResetMode.AutoReset, XLRSVC_STOP_EVENT_NAME);
                mServiceStartEvent = new EventWaitHandle(false, EventResetMode.ManualReset, XLRSVC_START_EVENT_NAME);
                mServiceExitEvent = new EventWaitHandle(false, EventResetMode.ManualReset, XLRSVC_EXIT_EVENT_NAME);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                return false;
            }
            return true;
        }

        public bool StartCalibration()
        {
            if (!mbEvtReady)
            {
                return false;
            }
            // Repeats until the stop event is signalled. After each timeout it checks for a
            // running WizardSvcCmdMgr process. If none is found, it warns about administrator
            // rights, asks the application to exit, and returns false.
            while (!mServiceStopEvent.WaitOne(XLRWAIT_TIMEOUT, false)/*Service is running*/)
            {
                Thread.Sleep(XLRWAIT_TIMEOUT);
                
                Process[] processes = Process.GetProcessesByName(AASVC_MGR_APP);// get the process name if service has been started
                if (processes.Length == 0)
                {   // Check Administrator privilege for runing WizardSvcCmdMgr.exe
                    System.Windows.Forms.MessageBox.Show("Accelerometer Wizard required Administrator privilege, re-run application with " + "\"Run as administrator\".", "Accelerometer Wizard", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    System.Windows.Forms.Application.Exit();
                    return false;
                }
            }
            return true;
        }

        public bool EndCalibration()
        {
            // Set leaves the manual-reset start event signalled for any waiter. The one-second
            // sleep delays the return to the caller.
            if ((!mbEvtReady) || (!this.mServiceStartEvent.Set()))
            {
                return false;
            }
            Thread.Sleep(1000);
            return true;
        }

        public static CalibrationManager GetCM()
        {
            // Locking on the type object lets only one thread construct the instance. Later calls
            // get that same instance even if it is not ready.
            lock (typeof(CalibrationManager))
            {
                if (moCM == null)
                {
                    moCM = new CalibrationManager();
                }
                return moCM;
            }
        }

        #region IAccelDataEndpoint Members

        public void AccelReading(MeterReading meter)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes and clears the accelerometer helper, signals the exit event for the other
        /// process, then asks the application to close. A second call skips the helper but sets the
        /// exit event again.
        /// </summary>
        public void Dispose()
        {
            if (moAccelUtils != null)
            {
                moAccelUtils.Dispose();
                moAccelUtils = null;
            }
            if (mServiceExitEvent != null)
            {
                mServiceExitEvent.Set();
            }
            System.Windows.Forms.Application.Exit();
            return;
        }

        #endregion

        /// <summary>
        /// A missing file counts as success. Security, access and other failures each show a
        /// warning and return false.
        /// </summary>
        private static bool DeleteConfigFile()
        {
            bool result = false;
            string filePath = Properties.Settings.Default.AccelerometerConfigPath;
            try
            {
                if (System.IO.File.Exists(filePath))
                    System.IO.File.Delete(filePath);

                result = true;
            }
            catch (System.Security.SecurityException ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Accelerometer Wizard", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            catch (UnauthorizedAccessException ex)
            {
                System.Windows.Forms.MessageBox.Show("Unauthorized Accelerometer.dll.config file removal - " + ex.Message, "Accelerometer Wizard", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Failed to remove the Accelerometer.dll.config file - " + ex.Message, "Accelerometer Wizard", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            return result;
        }

        /// <summary>
        /// Returns 1 if the device is found and reports itself calibrated, and 0 if it is found but
        /// not calibrated. It also returns 0 on any exception before the search finishes, such as
        /// an unparsable ID. If the device is not found, it returns -1: status is set to -1 before
        /// the throw, and the catch below returns it unchanged.
        /// </summary>
        public static int GetCalibrationStatus()
        {
            int status = 0;
            try
            {
                AccelerometerClass AccelObj = new AccelerometerClass();
                if (AccelObj != null)
                {
                    bool isFound = AccelObj.FindHidDevice(int.Parse(VendorId, System.Globalization.NumberStyles.HexNumber), int.Parse(ProductId, System.Globalization.NumberStyles.HexNumber));
                    if (isFound == false)
                    {
                        status = -1;
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(AccelObj);
                        throw new Exception("CalibrationWizard App - Failed to find Accelerometer device");
                    }
                    else
                    {
                        // The COM object is released on both paths. On the not-found path it is
                        // released before the throw, because the code after the if/else is skipped
                        // there.
                        status = (AccelObj.IsCalibrated == true) ? 1 : 0;
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(AccelObj);
                    AccelObj = null;
                }
            }
            catch (Exception)
            {
            }
            return status;
        }
    }
}
