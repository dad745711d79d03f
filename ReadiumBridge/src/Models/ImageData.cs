/*
 * Image position record: CFI location, a path string and integer corner coordinates;
 * JSON-serializable via Model.
 */
namespace ReadiumBridge.Models
{
    public class ImageData : Model
    {
        public CfiLocation location;

        public string pathToLocation;
        
        public int topLeftX;
        public int topLeftY;

        public int bottomRightX;
        public int bottomRightY;
    }
}
