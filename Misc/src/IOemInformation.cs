/*
 * Declares read-only text for the device maker, model and description, alongside an asynchronous
 * Initialize method.
 */
using System.Threading.Tasks;

namespace Misc
{
    public interface IOemInformation
    {
        Task Initialize();
        string ItemNameDisplay { get; }
        string Manufacturer { get; }
        string ModelName { get; }
        string ModelNumber { get; }
        string DeviceDescription { get; }
    }
}
