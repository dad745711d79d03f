/*
 * Holds the optional "3d content" string read for one element of the "3d" array, and a ToString
 * that prints the type and that value.
 */
namespace Evvezo.ContentDelivery.Processing
{
    public class ThreeDImage
    {
        private string _threeDContent;

        public string ThreeDContent
        {
            get
            {
                return _threeDContent;
            }
            set
            {
                _threeDContent = value;
            }
        }

        public override string ToString()
        {
            string strRep = string.Format("\nClassType:{0} 3D: {1}", GetType(), _threeDContent);
            return strRep;
        }
    }
}
