/*
 * Percent-encodes strings byte by byte for URLs, writing spaces as '+'. UrlEncodeUpperCase applies
 * this to UTF-8 and makes sure hex escapes are uppercase.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace Evvezo.ContentDelivery.Helpers
{
    public static class ContentDeliveryUtils
    {
        public static string UrlEncode(string s,System.Text.Encoding e)
        {
            StringBuilder builder = new StringBuilder();
          
            // The string is encoded first, so one character can yield several escapes. For
            // example, "é" in UTF-8 is two bytes and becomes "%C3%A9".
            foreach (byte num in e.GetBytes(s))
            {
                // ASCII letters, digits, '-', '_', '~' and '.' are copied unchanged.
                if ((((num >= 0x41) && (num <= 90)) || ((num >= 0x61) && (num <= 0x7a))) || (((num >= 0x30) && (num <= 0x39)) || (((num == 0x2d) || (num == 0x5f)) || (num == 0x7e) || (num == 0x2e))))
                {
                    builder.Append((char) num);
                }
                else if (num == 0x20)
                {
                    builder.Append('+');
                }
                else
                {
                    string enc = num.ToString("X2");
                    if(enc.Length>3)
                    {
                        builder.Append(HttpUtility.UrlEncode(Convert.ToChar(num).ToString()).ToUpper());
                    }
                    else
                    {
                        // The byte is written as '%' and two uppercase hex digits. For example,
                        // '/' (0x2F) becomes "%2F".
                        builder.AppendFormat("%{0}", num.ToString("X2"));
                    }
                    
                }
            }
            return builder.ToString();

        }


        public static string UrlEncodeUpperCase(this string value)
        {
            value = UrlEncode(value, Encoding.UTF8);
            // Any escape with lowercase hex digits is rewritten in uppercase, so "%c3" becomes
            // "%C3".
            return Regex.Replace(value, "(%[0-9a-f][0-9a-f])", c => c.Value.ToUpper());
        }
    }
}
