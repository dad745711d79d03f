using System;
using System.Management;
using System.Threading.Tasks;

namespace Misc
{
    /// <summary>
    /// Maker and model of the computer from WMI. Where WMI can't answer, the values stay empty
    /// and the failure is logged.
    /// </summary>
    public class Win7OemInformation : IOemInformation
    {
        public async Task Initialize()
        {
            await Task.Run(() =>
            {
                ItemNameDisplay = Environment.MachineName;
                try
                {
                    using (var searcher = new ManagementObjectSearcher("SELECT Manufacturer, Model, Description FROM Win32_ComputerSystem"))
                    {
                        foreach (var item in searcher.Get())
                        {
                            Manufacturer = Convert.ToString(item["Manufacturer"]);
                            ModelName = Convert.ToString(item["Model"]);
                            DeviceDescription = Convert.ToString(item["Description"]);
                        }
                    }
                    using (var searcher = new ManagementObjectSearcher("SELECT Name FROM Win32_ComputerSystemProduct"))
                    {
                        foreach (var item in searcher.Get())
                        {
                            ModelNumber = Convert.ToString(item["Name"]);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerFactory.Logger.LogError("Failed to read OEM information: " + ex.Message);
                }
            });
        }

        public string ItemNameDisplay { get; private set; } = string.Empty;
        public string Manufacturer { get; private set; } = string.Empty;
        public string ModelName { get; private set; } = string.Empty;
        public string ModelNumber { get; private set; } = string.Empty;
        public string DeviceDescription { get; private set; } = string.Empty;
    }
}
