/*
 * Array of spine items plus a direction string, serializable through Model's JSON helpers.
 */
namespace ReadiumBridge.Models
{
    public class Spine : Model
    {
        public SpineItem[] items;
        public string direction;
    }
}
