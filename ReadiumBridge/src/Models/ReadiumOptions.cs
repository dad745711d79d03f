/*
 * Model subclass with no fields of its own; it serializes to an empty JSON object.
 */
namespace ReadiumBridge.Models
{
    public class ReadiumOptions : Model
    {
    }
}
