/*
 * Contract for objects that are handed readings as MeterReading values.
 */
using HidAccelerometer;

namespace AccelCalibrationWizard
{
  public interface IAccelDataEndpoint
  {
    void AccelReading(MeterReading meter);
  }
}
