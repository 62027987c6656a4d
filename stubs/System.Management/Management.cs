// Stand-in for WMI (System.Management), which Mono does not implement. It answers the two classes
// the wizard asks for from the machine's DMI table; a missing entry gives a null property.
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementObject
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        internal ManagementObject(string property, string dmiFile)
        {
            string path = "/sys/class/dmi/id/" + dmiFile;
            properties[property] = File.Exists(path) ? File.ReadAllText(path).TrimEnd('\n') : null;
        }

        public object this[string propertyName]
        {
            get
            {
                object value;
                properties.TryGetValue(propertyName, out value);
                return value;
            }
        }
    }

    public class ManagementClass
    {
        readonly string className;

        public ManagementClass(string path)
        {
            className = path;
        }

        public ManagementObject[] GetInstances()
        {
            switch (className)
            {
                case "Win32_ComputerSystem": return new[] { new ManagementObject("Model", "product_name") };
                case "Win32_BIOS": return new[] { new ManagementObject("SMBIOSBIOSVersion", "bios_version") };
                default: return new ManagementObject[0];
            }
        }
    }
}
