/*
 * Spine item reference paired with a content CFI string; serializable to JSON through Model.
 */
using System.Diagnostics;

namespace ReadiumBridge.Models
{
    [DebuggerDisplay("idref = {idref} contentCFI = {contentCFI}")]
    public class CfiLocation : Model
    {
        public string idref;
        public string contentCFI;
    }
}
