using ReadiumBridge.Internals;
using System.Threading.Tasks;

namespace ReadiumBridge.Models
{
    public abstract class Model
    {
        /// <summary>
        /// Converts the object into JSON.
        /// </summary>
        /// <returns>The JSON string.</returns>
        public string ToJsonSync()
        {
            // Serializes through this, so the fields of the derived class are included.
            return Util.ToJson(this);
        }

        /// <summary>
        /// Converts the object into JSON.
        /// </summary>
        /// <returns>The JSON string.</returns>
        public async Task<string> ToJson()
        {
            return await Util.ToJsonAsync(this);
        }
    }
}
