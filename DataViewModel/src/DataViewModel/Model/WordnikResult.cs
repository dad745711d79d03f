/*
 * Data contract for a dictionary lookup result; only members marked DataMember are read or
 * written, under the lowercase names given.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DataViewModel.Model
{
    [DataContract]
    public class WordnikResult
    {
        [DataMember(Name = "word")]
        public string Word { get; set; }

        [DataMember(Name = "text")]
        public string Text { get; set; }

        /// <summary>
        /// Reads the attributionText key into Attribution.
        /// </summary>
        [DataMember(Name = "attributionText")]
        public string Attribution { get; set; }

        [DataMember(Name = "partOfSpeech")]
        public string PartOfSpeech { get; set; }
    }
}
