// Stand-in for the HID accelerometer's device library, which is not to be had, and for the device.
// The device is a text file of key=value lines (vid, pid, x, y, z, calibrated, insensitivity, wake)
// named by the environment variable HIDACCEL_DEVICE. Every call reads it anew; setters write it back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace HidAccelerometer
{
    public struct CalibrationDetails
    {
        public bool bCalibratedX;
        public bool bCalibratedY;
        public bool bCalibratedZ;
    }

    public struct MeterReading
    {
        public double x;
        public double y;
        public double z;
    }

    public interface Accelerometer
    {
        bool FindHidDevice(int vid, int pid);
        bool IsCalibrated { get; }
        int Insensitivity { get; set; }
        int WakeInsensitivity { set; }
        CalibrationDetails CalibrationDetails { get; }
        void Calibrate1();
        void Calibrate2();
        void Calibrate3();
        MeterReading GetReading();
    }

    public class AccelerometerClass : Accelerometer
    {
        static string DevicePath
        {
            get { return Environment.GetEnvironmentVariable("HIDACCEL_DEVICE"); }
        }

        static Dictionary<string, string> Read()
        {
            var values = new Dictionary<string, string>();
            string path = DevicePath;
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                        values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            return values;
        }

        /// <summary>Writes the values back with one changed; an absent device is left absent.</summary>
        static void Write(Dictionary<string, string> values, string key, string value)
        {
            if (values.Count == 0)
                return;
            values[key] = value;
            File.WriteAllLines(DevicePath, values.Select(kv => kv.Key + "=" + kv.Value));
        }

        static string Get(Dictionary<string, string> values, string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : "";
        }

        static double Number(Dictionary<string, string> values, string key)
        {
            double number;
            double.TryParse(Get(values, key), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
            return number;
        }

        static bool HexEquals(string text, int id)
        {
            int parsed;
            return int.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out parsed) && parsed == id;
        }

        public bool FindHidDevice(int vid, int pid)
        {
            var values = Read();
            return HexEquals(Get(values, "vid"), vid) && HexEquals(Get(values, "pid"), pid);
        }

        public bool IsCalibrated
        {
            get
            {
                CalibrationDetails cd = CalibrationDetails;
                return cd.bCalibratedX && cd.bCalibratedY && cd.bCalibratedZ;
            }
        }

        public int Insensitivity
        {
            get { return (int)Number(Read(), "insensitivity"); }
            set { Write(Read(), "insensitivity", value.ToString(CultureInfo.InvariantCulture)); }
        }

        public int WakeInsensitivity
        {
            set { Write(Read(), "wake", value.ToString(CultureInfo.InvariantCulture)); }
        }

        public CalibrationDetails CalibrationDetails
        {
            get
            {
                string calibrated = Get(Read(), "calibrated").ToUpperInvariant();
                CalibrationDetails cd;
                cd.bCalibratedX = calibrated.Contains("X");
                cd.bCalibratedY = calibrated.Contains("Y");
                cd.bCalibratedZ = calibrated.Contains("Z");
                return cd;
            }
        }

        /// <summary>
        /// The axis is calibrated only while gravity points along it: its reading is larger in
        /// magnitude than each other axis's.
        /// </summary>
        static void CalibrateAlong(string axis)
        {
            var values = Read();
            double along = Math.Abs(Number(values, axis));
            foreach (string other in new[] { "x", "y", "z" })
            {
                if (other != axis && Math.Abs(Number(values, other)) >= along)
                    return;
            }
            string calibrated = Get(values, "calibrated");
            if (!calibrated.ToLowerInvariant().Contains(axis))
                Write(values, "calibrated", calibrated + axis.ToUpperInvariant());
        }

        public void Calibrate1() { CalibrateAlong("z"); }
        public void Calibrate2() { CalibrateAlong("x"); }
        public void Calibrate3() { CalibrateAlong("y"); }

        public MeterReading GetReading()
        {
            var values = Read();
            MeterReading reading;
            reading.x = Number(values, "x");
            reading.y = Number(values, "y");
            reading.z = Number(values, "z");
            return reading;
        }
    }
}
