/*
 * Holds one named property for an annotation, keyed by an int annotation type and id, with its
 * name and value kept as strings. It has only an empty constructor and plain get/set properties.
 */
namespace Evvezo.DataAccess.Journal
{
  public  class TopicPropertiesDAO
    {
      private int _id;
      /// <summary>
      /// Here the annotation type is an int, while JournalAssetWeblinkDAO keeps its annotation type
      /// as a string.
      /// </summary>
      private int _annotation_type;
      private int _annotation_id;
      private string _property_name;
      private string _property_value;
      
      public TopicPropertiesDAO()
      {
      }

      public int Id
      {
          get { return _id; }
          set { _id = value; }
      }
      public int Annotation_Type
      {
          get { return _annotation_type; }
          set { _annotation_type = value; }
      }
      public int Annotation_Id
      {
          get { return _annotation_id; }
          set { _annotation_id = value; }
      }
      public string Property_Name
      {
          get { return _property_name; }
          set { _property_name = value; }
      }
      public string Property_Value
      {
          get { return _property_value; }
          set { _property_value = value; }
      }
    }
}
