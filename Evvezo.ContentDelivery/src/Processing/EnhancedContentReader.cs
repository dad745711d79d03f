/*
 * Parses one product's enhanced-content JSON into two lists, both built once in the constructor:
 * 3D entries from the "3d" array and Content records from the "content" array. The constructor
 * stores the product id and then calls extractInfo. extractInfo deserializes the JSON through
 * JsonUtils into a dictionary and fills the 3D list before the content list. Each list is created
 * empty before its key is checked, so a missing key leaves an empty list rather than null. Each
 * content element maps optional keys, named through Enumerations.EnhancedFieldsDescription, onto a
 * Content object; a failing element is logged and skipped. Page-number text such as "1-3,7" is
 * expanded into integers by three cooperating helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Misc;

namespace Evvezo.ContentDelivery.Processing
{
    public class EnhancedContentReader
    {
        /// <summary>
        /// Content records in the order of the "content" array, leaving out any element that threw
        /// while being read; replaced with a new list by prepareContent.
        /// </summary>
        private List<Content> _contentList;
        /// <summary>
        /// One ThreeDImage per element of the "3d" array, including elements that had no "3d
        /// content" value.
        /// </summary>
        private List<ThreeDImage> _threeDImageList;
        private string _productId = string.Empty;


        /// <summary>
        /// All parsing happens here. Malformed JSON, or a "3d" element that is not an object, makes
        /// construction throw, because the 3D step has no catch; a bad "content" element is only
        /// logged.
        /// </summary>
        public EnhancedContentReader(string enhancedContent, string productId)
        {
            _productId = productId;
            extractInfo(enhancedContent);
        }

        /// <summary>
        /// The setter discards the assigned value, so the id given to the constructor is the one
        /// that is always returned.
        /// </summary>
        public string ProductId
        {
            get
            {
                return _productId;
            }
            set { }
        }

        /// <summary>
        /// Returns the reader's own list rather than a copy, so callers that add or remove items
        /// change what this reader holds.
        /// </summary>
        public List<Content> Content
        {
            get
            {
                return _contentList;
            }
        }

        /// <summary>
        /// Order matters: if the 3D step throws, the content list is never built and the exception
        /// leaves the constructor.
        /// </summary>
        private void extractInfo(string json)
        {
            Dictionary<string, object> jsonObject = JsonUtils.deserializeToDictionary(json);
            prepare3DContent(jsonObject);
            prepareContent(jsonObject);
        }

        /// <summary>
        /// True whenever the "3d" array had at least one element, even if no element carried a "3d
        /// content" string, because empty ThreeDImage objects are still added.
        /// </summary>
        public bool has3DContent()
        {
            return _threeDImageList.Any();
        }

        /// <summary>
        /// The list is created before the key check, so an absent "3d" key gives an empty list and
        /// has3DContent returns false instead of failing.
        /// </summary>
        private void prepare3DContent(Dictionary<string, object> jsonObject)
        {
            _threeDImageList = new List<ThreeDImage>();

            if (!jsonObject.ContainsKey("3d"))
            {
                return;    
            }
            
            // The value must be a JSON array deserialized as List<object>; any other type makes
            // this cast throw. A JSON null casts to a null list, which the next check skips,
            // leaving the list empty.
            List<object> threeDContentList = (List<object>)jsonObject["3d"];

            if( threeDContentList != null)
            {
                foreach (object jsonObj in threeDContentList)
                {

                    ThreeDImage threeDImage = new ThreeDImage();

                    // Each array element must be a JSON object; a string or number here throws
                    // InvalidCastException out of the constructor.
                    Dictionary<string, object> element = (Dictionary<string, object>)jsonObj;
                    // A missing key and a JSON null both leave ThreeDContent null, but the entry
                    // is still added below.
                    if (element.ContainsKey("3d content") && element["3d content"] != null)
                    {
                        threeDImage.ThreeDContent = (string)element["3d content"];
                    }
                    _threeDImageList.Add(threeDImage);
                }		
            }
        }

        /// <summary>
        /// Builds one Content per element of the "content" array, field by field. Each block first
        /// checks that the key is present and its value is non-null, so absent fields keep
        /// Content's defaults. Most string fields are only set when non-empty, and are trimmed.
        /// </summary>
        private void prepareContent(Dictionary<string, object> jsonObject)
        {
            _contentList = new List<Content>();

            if(!jsonObject.ContainsKey("content"))
            {
                return;     
            }

            List<object> elementList = (List<object>)jsonObject["content"]; // content
            if (elementList != null)
            {
                foreach (object j in elementList)
                {
                    // The try wraps a single element, so a wrong value type or a bad number in one
                    // element drops only that element. For example, a Permission of "abc" throws
                    // FormatException, is logged, and the remaining elements still load.
                    try
                    {
                        Content content = new Content();
                        Dictionary<string, object> element = (Dictionary<string, object>)j;

                        // Coordinates text goes to Coordinates.parseCoordinates only when
                        // non-empty; because the value is cast to string, a non-string JSON value
                        // throws and the element is dropped.
                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Coordinates]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Coordinates]] != null)
                        {
                            string strCoordinates = (string)element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Coordinates]];
                            if (!string.IsNullOrEmpty(strCoordinates))
                            {
                                content.Coordinates = Coordinates.parseCoordinates(strCoordinates);
                            }
                        }

                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Definition]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Definition]] != null)
                        {
                            string strDefinition = (string)element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Definition]];
                            if (!string.IsNullOrEmpty(strDefinition))
                            {
                                content.Definition = strDefinition.Trim();
                            }
                        }

                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.DisplayLocation]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.DisplayLocation]] != null)
                        {
                            // Convert.ToString is used instead of a cast, so a numeric value is
                            // accepted as text; the result is stored untrimmed, and an empty
                            // string is stored as well.
                            string _strDisplayLocation = Convert.ToString(element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.DisplayLocation]]);
                            content.DisplayLocation = _strDisplayLocation;                            
                        }

                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Duration]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Duration]] != null)
                        {
                            string strDuration = (string)element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Duration]];
                            if (!string.IsNullOrEmpty(strDuration))
                            {
                                content.Duration = (string)strDuration.Trim();
                            }
                        }

                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.LinkType]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.LinkType]] != null)
                        {
                            string strLinkType = (string)element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.LinkType]];
                            if (!string.IsNullOrEmpty(strLinkType))
                            {
                                // The trimmed text is kept as LinkType and also mapped to a
                                // SmartLinkType; the Image check further down may replace both.
                                content.LinkType = strLinkType.Trim();
                                SmartLinkType linkType = Enumerations.SmartLinkTypeForValue(content.LinkType);
                                content.SmartLinkType = linkType;
                            }
                        }

                        // page no
                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.PageNo]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.PageNo]] != null)
                        {
                            // Convert.ToString accepts a number as well as a string, so 12 becomes
                            // "12". The trimmed raw text is kept in PageNoUnparsed, and the
                            // expanded list goes to PageNo; for example "3-5" gives [3, 4, 5].
                            string strPageNo = Convert.ToString(element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.PageNo]]);
                            if(strPageNo != null){
                                content.PageNoUnparsed = strPageNo.Trim();
                                content.PageNo = parseIntegerList(strPageNo.Trim());
                            }
                        }

                        //permission
                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Permission]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Permission]] != null)
                        {
                            string strPermission = Convert.ToString(element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Permission]]);
                            if (!string.IsNullOrEmpty(strPermission))
                            {
                                // Goes through Convert.ToString and then Convert.ToInt32, so both
                                // "7" and 7 give 7. A non-numeric value throws FormatException,
                                // and the whole element is dropped.
                                content.Permission = Convert.ToInt32(strPermission.Trim());
                            }
                        }

                        //section
                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Section]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Section]] != null)
                        {
                            string strSection = (string)element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Section]];
                            if (!string.IsNullOrEmpty(strSection))
                            {
                                content.Section = strSection.Trim();
                            }
                        }
                   
                        // term
                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Term]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Term]] != null)
                        {
                            string strTerm = (string)element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Term]];
                            // Unlike most fields, only null is rejected here, so an empty string
                            // is stored as an empty Term rather than left unset.
                            if (strTerm != null)
                            {
                                content.Term = strTerm.Trim();
                            }
                        }

                        // title
                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Title]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Title]] != null)
                        {
                            string strTitle = (string)element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Title]];
                            if (!string.IsNullOrEmpty(strTitle))
                            {
                                content.Title = strTitle.Trim();
                            }
                        }

                        // uuid
                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Uuid]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Uuid]] != null)
                        {
                            // Read through Convert.ToString, so a numeric uuid is accepted as well
                            // as a string.
                            string strUuid = Convert.ToString(element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Uuid]]);
                            if (!string.IsNullOrEmpty(strUuid))
                            {
                                content.Uuid = strUuid.Trim();
                            }
                        }

                        // pageOnly
                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.PageOnly]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.PageOnly]] != null)
                        {
                            string strPageOnly = (string)element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.PageOnly]];
                            if (!string.IsNullOrEmpty(strPageOnly))
                            {
                                content.PageOnly = strPageOnly.Trim();
                            }
                        }

                        // word
                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Word]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Word]] != null)
                        {
                            string strWord = (string)element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Word]];
                            if (!string.IsNullOrEmpty(strWord))
                            {
                                content.Word = strWord.Trim();
                            }
                        }
                 
                        // linksToPage
                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.LinksToPage]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.LinksToPage]] != null)
                        {
                            string strLinksToPage = (string)element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.LinksToPage]];
                            if (!string.IsNullOrEmpty(strLinksToPage))
                            {
                                content.LinksToPage = strLinksToPage.Trim();
                            }
                        }

                        // user created
                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.UserCreated]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.UserCreated]] != null)
                        {
                            string strUserCreated = (string)element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.UserCreated]];
                            if (!string.IsNullOrEmpty(strUserCreated))
                            {
                                content.UserCreated = strUserCreated.Trim();
                            }
                        }

                        // product version
                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.ProductVersion]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.ProductVersion]] != null)
                        {
                            // The value is cast to string before parsing, so a JSON number here
                            // makes the cast throw. Text that is not an integer throws in
                            // Convert.ToInt32; either way the element is dropped.
                            string strProductVersion = (string)element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.ProductVersion]];
                            if (!string.IsNullOrEmpty(strProductVersion))
                            {
                                content.ProductVersion = Convert.ToInt32(strProductVersion.Trim());
                            }
                        }

                        // userDefined
                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.UserDefined]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.UserDefined]] != null)
                        {
                            string strUserDefined = (string)element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.UserDefined]];
                            if (!string.IsNullOrEmpty(strUserDefined))
                            {
                                content.UserDefined = strUserDefined.Trim();
                            }
                        }

                        // link attribute
                        prepareLinkAttribute(element, content);

                        // asset path
                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.AssetPath]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.AssetPath]] != null)
                        {
                            string strAssetPath = (string)element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.AssetPath]];
                            if (!string.IsNullOrEmpty(strAssetPath))
                            {
                                content.AssetPath = strAssetPath.Trim();
                            }
                        }

                        // width
                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Width]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Width]] != null)
                        {
                            content.Width = Convert.ToDouble(element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Width]], System.Globalization.CultureInfo.InvariantCulture);
                        }
                        // height
                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Height]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Height]] != null)
                        {
                            // Same conversion rules as Width.
                            content.Height = Convert.ToDouble(element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Height]], System.Globalization.CultureInfo.InvariantCulture);
                        }

                        // pronunciation
                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Pronunciation]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Pronunciation]] != null)
                        {
                            string strPronunciation = (string)element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Pronunciation]];
                            if (!string.IsNullOrEmpty(strPronunciation))
                            {
                                content.Pronunciation = strPronunciation.Trim();
                            }
                        }

                        // This must come after both LinkType and AssetPath are read. An Image link
                        // that has a non-empty asset path becomes AssetImage, and LinkType is
                        // rewritten to that type's description text.
                        if (Misc.SmartLinkType.Image.Equals(content.SmartLinkType))
                        {
                            if (!String.IsNullOrEmpty(content.AssetPath))
                            {
                                content.LinkType = Enumerations.SmartLinkTypeDescription[SmartLinkType.AssetImage];
                                content.SmartLinkType = SmartLinkType.AssetImage;
                            }
                        }

                        // link indicator
                        if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.LinkIndicator]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.LinkIndicator]] != null)
                        {
                            string strLinkIndicator = (string)element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.LinkIndicator]];
                            if (!string.IsNullOrEmpty(strLinkIndicator))
                            {
                                content.LinkIndicatorPath = strLinkIndicator.Trim();
                            }
                        }


                        // Reached only when every field above converted without throwing.
                        _contentList.Add(content);
                    }
                    catch (Exception ex)
                    {
                        // The full exception text is logged; the element is not added.
                        LoggerFactory.Logger.LogError(String.Format("Error while preparing enhanced content:{0}", ex));
                    }
                }
            }

        }

        /// <summary>
        /// Dispatches on separators, and a comma or dot takes priority over a dash. So "1-3,7" goes
        /// to parseMultiplePageNo, which expands the range part and gives [1, 2, 3, 7]. A lone
        /// number such as "4" gives [4]. Unparsable text is logged, and empty text gives an empty
        /// list.
        /// </summary>
        private List<int> parseIntegerList(string stringPageNo)
        {
            List<int> listPageNo = new List<int>();
            if (stringPageNo.Contains(",") || stringPageNo.Contains("."))
            {
                listPageNo = parseMultiplePageNo(stringPageNo);
            }
            else if(stringPageNo.Contains("-"))
            {
                listPageNo = parseRangePageNo(stringPageNo);
            }
            else if(!String.IsNullOrEmpty(stringPageNo.Trim()))
            {
                int pageNo;
                if (Int32.TryParse(stringPageNo.Trim(), out pageNo))
                {
                    listPageNo.Add(pageNo);
                }
                else
                {
                    LoggerFactory.Logger.LogError("Error in enhanced content json parsing: Unable to parse <page no>: " + stringPageNo);
                }
            }
            return listPageNo;
        }

        /// <summary>
        /// Splits on commas and dots and drops empty pieces, so "2,,5." gives [2, 5]. Pieces with a
        /// dash are expanded as ranges, and a bad piece is logged with the whole input and skipped.
        /// Order and duplicates are kept: "5,2,5" gives [5, 2, 5].
        /// </summary>
        private List<int> parseMultiplePageNo(string stringPageNo)
        {
            List<int> listPageNo = new List<int>();
            char[] charsToTrim = {',','.'};
            string[] pageNoAry = stringPageNo.Split(charsToTrim, StringSplitOptions.RemoveEmptyEntries);
            if (pageNoAry != null)
            {
                foreach (string pageNoValue in pageNoAry)
                {
                    if (pageNoValue.Contains("-"))
                    {
                        listPageNo.AddRange(parseRangePageNo(pageNoValue));
                    }
                    else if (!String.IsNullOrEmpty(pageNoValue.Trim()))
                    {
                        int pageNo;
                        if (Int32.TryParse(pageNoValue.Trim(),out pageNo))
                        {
                            listPageNo.Add(pageNo);
                        }
                        else
                        {
                            LoggerFactory.Logger.LogError("Error in enhanced content json parsing: Unable to parse <page no>: " + stringPageNo);
                        }
                    }
                }
            }
            return listPageNo;
        }

        /// <summary>
        /// Requires exactly two non-empty pieces around the dash; anything else is logged and
        /// yields an empty list. With RemoveEmptyEntries, "-3" leaves one piece and "1-2-3" leaves
        /// three, so both are rejected.
        /// </summary>
        private List<int> parseRangePageNo(string stringPageNo)
        {
            List<int> listPageNo = new List<int>();
            char[] charsToTrim = { '-' };
            string[] pageNoAry = stringPageNo.Split(charsToTrim, StringSplitOptions.RemoveEmptyEntries);

            if(pageNoAry != null && pageNoAry.Length==2 &&
               !String.IsNullOrEmpty(pageNoAry[0].Trim()) && !String.IsNullOrEmpty(pageNoAry[1].Trim()))
            {
                int minValue;
                if (!Int32.TryParse(pageNoAry[0].Trim(), out minValue))
                {
                    LoggerFactory.Logger.LogError("Error in enhanced content json parsing: Unable to parse <page no>: " + stringPageNo);
                }

                int maxValue;
                if (!Int32.TryParse(pageNoAry[1].Trim(), out maxValue))
                {
                    LoggerFactory.Logger.LogError("Error in enhanced content json parsing: Unable to parse <page no>: " + stringPageNo);
                }

                // The counter is a long so that a range ending at Int32.MaxValue stops instead of
                // wrapping around. A reversed range such as "5-3" adds nothing.
                for (long val = minValue; val <= maxValue; val++)
                {
                    listPageNo.Add((int)val);
                }
            }
            else
            {
                LoggerFactory.Logger.LogError("Error in enhanced content json parsing: Unable to parse <page no>: " + stringPageNo);
            }
            return listPageNo;
        }


        /// <summary>
        /// Sets Link from the "link" field, falling back to the "url" field only when the link is
        /// null or empty. The chosen text is trimmed, so a url of " a " gives "a". A
        /// whitespace-only link is not empty, so it wins over the url and is stored as "". If both
        /// fields are empty, Link is left unset.
        /// </summary>
        private static void prepareLinkAttribute(Dictionary<string, object> element, Content content)
        {
            string strLink = null;
            string strURL = null;

            // link
            if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Link]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Link]] != null)
            {
                strLink = (string)element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.Link]];
            }

            // url
            if (element.ContainsKey(Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.URL]) && element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.URL]] != null)
            {
                strURL = (string)element[Misc.Enumerations.EnhancedFieldsDescription[EnhancedFields.URL]];
            }

            //  url is used only when no link is given
            if (!string.IsNullOrEmpty(strURL) && String.IsNullOrEmpty(strLink))
            {
                strLink = strURL;
            }

            if (!string.IsNullOrEmpty(strLink))
            {
                content.Link = strLink.Trim();
            }
        }

        public override string ToString()
        {
            // Reports only the runtime type name, after a leading newline; the parsed data is not
            // included.
            string strRep = String.Format("\nClassType:{0}", GetType());
            return strRep;
        }

    }
}
