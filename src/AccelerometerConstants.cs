/*
 * Shared constants for the calibration wizard: hex vendor and product ID strings used as HID
 * hints, a default poll rate and movement values.
 */
using System.Runtime.InteropServices.ComTypes;

namespace AccelCalibrationWizard
{
  public static class AccelerometerConstants
  {
    //
    // HID hints
    //
    public const string DEFAULT_ACCEL_VID = "8086";
    public const string DEFAULT_ACCEL_PID = "101b";

    //
    // Movement
    //
    public const double DEFAULT_ACCEL_POLL_RATE = 250.0;
    public const float ACCEL_MAGNITUDE_NO_MOVEMENT = 1.0f;

    public const int ACCELEROMETER_INSENSITIVITY = 2;
  }
}
