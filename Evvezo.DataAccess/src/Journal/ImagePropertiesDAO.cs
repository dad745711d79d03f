/*
 * Plain data holder for one name/value attribute attached to an image through its image id, plus a
 * record id of its own. The constructor sets nothing, so the integers start at zero and both
 * strings at null until assigned.
 */
namespace Evvezo.DataAccess.Journal
{
    public class ImagePropertiesDAO
    {
        private int _id;
        private int _image_id;
        private string _attribute_name;
        private string _attribute_value;
        
        //Constructor
        public ImagePropertiesDAO()
        {

        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int Image_id
        {
            get { return _image_id; }
            set { _image_id = value; }
        }

        public string Attribute_name
        {
            get { return _attribute_name; }
            set { _attribute_name = value; }
        }

        public string Attribute_value
        {
            get { return _attribute_value; }
            set { _attribute_value = value; }
        }

    }
}
