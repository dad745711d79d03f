/*
 * Each call returns a new Win7OemInformation, without checking the running system.
 */
using System.Management;

namespace Misc
{
    public class OemInformationFactory
    {
        public static IOemInformation GetOemInformation()
        {
            return new Win7OemInformation();
        }
    }
}
