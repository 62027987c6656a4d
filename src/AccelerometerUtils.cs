/*
 * Wraps one HID accelerometer. The constructor creates the device object, looks it up by hex
 * vendor and product id, and, only when the device is found, prepares a poll timer and stores a
 * data endpoint. While polling runs, each timer tick reads the device and hands the reading to
 * that endpoint. Each calibration method runs one device calibration step and reports that axis's
 * flag, and the insensitivity setters write straight to the device. PollStart and PollStop do
 * nothing unless preparation succeeded, and Dispose stops and releases only the timer.
 */
using System;
using System.Timers;

namespace AccelCalibrationWizard
{
    public class AccelerometerUtils : IDisposable
    {
        #region class variable decl
        private HidAccelerometer.Accelerometer moAccelerometer;
        private bool mbPrepared = false;
        private bool mbDeviceFound;
        private bool mbIsCalibrated;
        private System.Timers.Timer mtPoll;
        private IAccelDataEndpoint moAccelDataEndpoint;

        #endregion class variable decl

        /// <summary>
        /// Chains to the endpoint constructor with null, so the device is still found and polled,
        /// but the tick handler drops every reading.
        /// </summary>
        public AccelerometerUtils()
            :this(null)
        {
        }
        #region Sensor Type input
        // to change the sensor type, just modify the "VendorId" and "ProductId" values
        public string VendorId = AccelerometerConstants.DEFAULT_ACCEL_VID;
        /// <summary>
        /// Both ids are parsed as hex only once, inside the constructor, so assigning them after
        /// construction does not change which device is used.
        /// </summary>
        public string ProductId = AccelerometerConstants.DEFAULT_ACCEL_PID;
        #endregion Sensor Type input

        /// <summary>
        /// Any exception here, such as a FormatException from a non-hex id, is printed to debug
        /// output and swallowed. The object is still returned, with mbPrepared false if
        /// InitAccelerometer did not finish.
        /// </summary>
        public AccelerometerUtils(IAccelDataEndpoint dataEndpoint)
        {
            try
            {
                moAccelerometer = new HidAccelerometer.AccelerometerClass();
                if (InitAccelerometer() == false)
                {
                    // Without a device no endpoint is stored, so moAccelDataEndpoint stays null.
                    return;
                }
                SetDataEndpoint(dataEndpoint);
            }
            catch (System.IO.FileNotFoundException ex)
            {   System.Diagnostics.Debug.Print(ex.Message);
            }
            catch (Exception ex)
            {   System.Diagnostics.Debug.Print(ex.Message);
            }
        }

        private bool InitAccelerometer()
        {
            mbPrepared = false;
            // HexNumber parsing accepts hex digits without a 0x prefix, e.g. "0FF0" gives 4080. A
            // non-hex string throws a FormatException, which the constructor's catch handles.
            int nVendor = Int32.Parse(VendorId, System.Globalization.NumberStyles.HexNumber);
            int nProduct = Int32.Parse(ProductId, System.Globalization.NumberStyles.HexNumber);

            mbDeviceFound = moAccelerometer.FindHidDevice(nVendor, nProduct);
            if (!mbDeviceFound)
            {
                mbIsCalibrated = false;
                return mbPrepared;
            }

            mbIsCalibrated = moAccelerometer.IsCalibrated;

            // A device insensitivity of zero is treated as unset and replaced by the default
            // before polling can start.
            if (moAccelerometer.Insensitivity == 0)
            {
                moAccelerometer.Insensitivity = AccelerometerConstants.ACCELEROMETER_INSENSITIVITY;
            }
            // The timer exists only for a found device; PollStart and PollStop guard on mbPrepared
            // and Dispose on null, so none of them touches a missing timer.
            mtPoll = new System.Timers.Timer(AccelerometerConstants.DEFAULT_ACCEL_POLL_RATE);
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the endpoint's
            // AccelReading is called off the UI thread.
            mtPoll.Elapsed += new ElapsedEventHandler(mtPoll_Elapsed);
            mbPrepared = true;
            return mbPrepared;
        }
        private void SetDataEndpoint(IAccelDataEndpoint dataEndpoint)
        {
            moAccelDataEndpoint = dataEndpoint;
        }
        public void PollStart()
        {
            // mbPrepared is tested first so the short-circuit never reads a timer that was not
            // created; a second start while running is ignored.
            if(mbPrepared && !mtPoll.Enabled)
            {
                mtPoll.Start();
            }
        }
        public void PollStop()
        {
            if (mbPrepared && mtPoll.Enabled)
            {
                mtPoll.Stop();
            }
        }

        public void SetInsensitivity(int setting)
        {
            if (moAccelerometer != null)
            {
                moAccelerometer.Insensitivity = setting;
            }
        }

        /// <summary>
        /// Returns 0 both when no device was found and when the device itself reports 0, so the
        /// value alone does not tell these apart.
        /// </summary>
        public int GetInsensitivity()
        {
            if (IsReady)
            {
                return moAccelerometer.Insensitivity;
            }
            else
            {
                return 0;
            }
        }

        public bool IsXCalibrated()
        {
            bool result = false;
            if (moAccelerometer != null)
            {
                result = moAccelerometer.CalibrationDetails.bCalibratedX;
            }
            return result;
        }
        public bool IsYCalibrated()
        {
            bool result = false;
            if (moAccelerometer != null)
            {
                result = moAccelerometer.CalibrationDetails.bCalibratedY;
            }
            return result;
        }
        public bool IsZCalibrated()
        {
            bool result = false;
            if (moAccelerometer != null)
            {
                result = moAccelerometer.CalibrationDetails.bCalibratedZ;
            }
            return result;
        }

        /// <summary>
        /// Calibrate1, Calibrate2 and Calibrate3 are used for axes Z, X and Y, matching the
        /// wizard's page order. Each method returns its axis flag read right after the step, so
        /// false means that axis is not marked calibrated.
        /// </summary>
        public bool CalibrateAxisZ()
        {
            bool result = false;
            if (moAccelerometer != null)
            {
                moAccelerometer.Calibrate1();
                result = moAccelerometer.CalibrationDetails.bCalibratedZ;
            }
            return result;
        }

        public bool CalibrateAxisX()
        {
            bool result = false;
            if (moAccelerometer != null)
            {
                moAccelerometer.Calibrate2();
                result = moAccelerometer.CalibrationDetails.bCalibratedX;
            }
            return result;
        }

        public bool CalibrateAxisY()
        {
            bool result = false;
            if (moAccelerometer != null)
            {
                moAccelerometer.Calibrate3();
                result = moAccelerometer.CalibrationDetails.bCalibratedY;
            }
            return result;
        }

        public void SetWakeInsensitivity(int setting)
        {
            if (moAccelerometer != null)
            {
                moAccelerometer.WakeInsensitivity = setting;
            }
        }

        /// <summary>
        /// Unlike the per-axis checks, any exception while reading the device's overall flag is
        /// caught and reported as not calibrated.
        /// </summary>
        public bool IsCalibrated()
        {
            bool result = false;
            try
            {
                if (moAccelerometer != null)
                {
                    result = moAccelerometer.IsCalibrated;
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }
        #region event handling
        /// <summary>
        /// The device is read even when no endpoint is set; the reading is then simply dropped.
        /// </summary>
        private void mtPoll_Elapsed(object sender, ElapsedEventArgs e)
        {
            HidAccelerometer.MeterReading aData = moAccelerometer.GetReading();
            if (moAccelDataEndpoint != null)
            {
                moAccelDataEndpoint.AccelReading(aData);
            }
        }
        #endregion event handling

        #region Dispose()
        /// <summary>
        /// Only the timer is released and the device object is left as it is. Repeated calls do
        /// nothing more because mtPoll is set to null.
        /// </summary>
        public void Dispose()
        {
            if (mtPoll != null)
            {
                mtPoll.Stop();
                mtPoll.Dispose();
                mtPoll = null;
            }
        }
        #endregion Dispose()

        #region properties
        /// <summary>
        /// True whenever a device was found at construction, even if a later step failed and
        /// polling is unavailable.
        /// </summary>
        public bool IsReady
        {
            get { return( moAccelerometer != null && mbDeviceFound); }
        }
        #endregion
    }
}
