namespace ReadiumBridge.Models
{
    public class LinkData : Model
    {
        /// <summary>
        /// location based on visible part of link element
        /// can be used to restore users to link if link obscured after media overlay synchronized
        /// </summary>
        public CfiLocation location;

        /// <summary>
        /// Field names, including the array and rectangle, are the JSON keys; renaming one changes
        /// what the script side reads.
        /// </summary>
        public string type; // internal external
        public string target; // where link is directing to
        public string text; // text for link element
        public string[] links; //list of href or src for media overlays
        public ClientRect rectangle;
    }
}
