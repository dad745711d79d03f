/*
 * Exposes a static certificate password and certificate bytes, both read through properties.
 */
using System.Linq;

namespace Misc
{
    public class ClientCertificate
    {
        private static string _pwd = "CLIENT_CERTIFICATE_PASSWORD";
        public static string Password
        {
            get
            {
                return _pwd;                
            }
        }

        public static int[] _value = new int[] { /* CLIENT_CERTIFICATE_PFX_BYTES */ };

        public static byte[] Value
        {
            get
            {
                // Builds a new array on each read; each int is cast to a byte, keeping only its
                // low eight bits.
                return _value.Select(x => (byte)x).ToArray();                
            }
        }
    }
}
