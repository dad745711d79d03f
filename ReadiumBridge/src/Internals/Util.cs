/*
 * Converts between .NET values and JavaScript: it encodes arguments as JavaScript literals, builds
 * call statements from them, and wraps Newtonsoft.Json serialization. It also reads embedded
 * resource text and turns JsResponse tasks into typed results or exceptions. BuildFunctionCall
 * depends on the object overload of JsStringEncodeObject, which picks a literal form by runtime
 * type and falls back to JSON.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace ReadiumBridge.Internals
{
    internal static class Util
    {
        /// <summary>
        /// A non-faulted task with Success yields Result cast straight from object to T, with no
        /// numeric conversion. A non-faulted task without Success raises JsEvaluationException
        /// carrying the response message.
        /// </summary>
        public static Task<T> GetJsResult<T>(this Task<JsResponse> task)
        {
            return task.ContinueWith(t =>
            {
                if (!t.IsFaulted)
                {
                    var value = t.Result;

                    if (value.Success)
                        return (T) value.Result;

                    throw new Exceptions.JsEvaluationException(value.Message);
                }
                
                // Rethrows the first inner exception rather than the AggregateException, so
                // callers see the original exception type.
                throw t.Exception.InnerException;
            });
        }

        /// <summary>
        /// Runs the synchronous serializer on the task scheduler via StartNew.
        /// </summary>
        public async static Task<string> ToJsonAsync(object obj)
        {
            return await Task.Factory.StartNew(() => ToJson(obj));
        }

        public static string ToJson(object obj)
        {
            // A null object gives a null string, not the JSON text "null".
            if (obj == null)
                return null;

            return JsonConvert.SerializeObject(obj);
        }

        public static T FromJson<T>(string json)
        {
            // A null input gives default(T) instead of calling the deserializer.
            if (json == null)
                return default(T);

            return JsonConvert.DeserializeObject<T>(json);
        }

        public async static Task<T> FromJsonAsync<T>(string json)
        {
            return await Task.Factory.StartNew(() => FromJson<T> (json));
        }

        /// <summary>
        /// Checks run in order: null, then bool, then numeric, then JSON. Bool is written by hand
        /// because bool.ToString gives "True". Numbers use the invariant culture, so 1.5 never
        /// becomes "1,5".
        /// </summary>
        public static string JsStringEncodeObject(this object obj)
        {
            if (obj == null)
                return "null";

            if (obj is bool)
                return ((bool)obj == false) ? "false" : "true";

            if (IsNumeric(obj))
                return Convert.ToString(obj, CultureInfo.InvariantCulture);

            return ToJson(obj);
        }


        public static string ReadResource(string resourceName)
        {
            var typeInfo = typeof(Readium).GetTypeInfo();
            var assemblyName = typeInfo.Assembly.GetName().Name;

            // The name is built as "<assembly name>.Resources.<resourceName>". If no such resource
            // exists, the stream is null and the StreamReader constructor throws
            // ArgumentNullException.
            var stream = typeInfo.Assembly.GetManifestResourceStream(string.Format("{0}.Resources.{1}", assemblyName, resourceName));
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// Only chosen when the argument's static type is string; BuildFunctionCall passes object
        /// and so uses the JSON path.
        /// </summary>
        public static string JsStringEncodeObject(string str)
        {
            return JavaScriptStringEncode(str, true);
        }

        /// <summary>
        /// A first pass looks for any character that needs escaping, so plain strings return
        /// without building a StringBuilder.
        /// </summary>
        private static string JavaScriptStringEncode(string value, bool addDoubleQuotes)
        {
            // Null and empty both give two double quotes when quoting is requested.
            if (String.IsNullOrEmpty(value))
                return addDoubleQuotes ? "\"\"" : String.Empty;

            int len = value.Length;
            bool needEncode = false;
            char c;
            for (int i = 0; i < len; i++)
            {
                c = value[i];

                // Characters that trigger escaping are control codes 0–31, double quote, single
                // quote, less-than, greater-than and backslash.
                if (c >= 0 && c <= 31 || c == 34 || c == 39 || c == 60 || c == 62 || c == 92)
                {
                    needEncode = true;
                    break;
                }
            }

            if (!needEncode)
            {
                return addDoubleQuotes ? "\"" + value + "\"" : value;
            }

            var sb = new StringBuilder(value.Length * 2);
            if (addDoubleQuotes)
            {
                sb.Append('"');
            }
            for (int i = 0; i < len; i++)
            {
                c = value[i];
                if (c >= 0 && c <= 7 || c == 11 || c >= 14 && c <= 31 || c == 39 || c == 60 || c == 62)
                    sb.AppendFormat("\\u{0:x4}", (int)c);
                else switch ((int)c)
                    {
                        // The remaining control codes, the double quote and the backslash get
                        // their short backslash escapes.
                        case 8:
                            sb.Append("\\b");
                            break;

                        case 9:
                            sb.Append("\\t");
                            break;

                        case 10:
                            sb.Append("\\n");
                            break;

                        case 12:
                            sb.Append("\\f");
                            break;

                        case 13:
                            sb.Append("\\r");
                            break;

                        case 34:
                            sb.Append("\\\"");
                            break;

                        case 92:
                            sb.Append("\\\\");
                            break;

                        default:
                            sb.Append(c);
                            break;
                    }
            }
            if (addDoubleQuotes)
            {
                sb.Append('"');
            }
            return sb.ToString();
        }

        /// <summary>
        /// Only these six types count; byte, uint, ulong and others fall through to ToJson.
        /// </summary>
        public static bool IsNumeric(object obj)
        {
            return obj is int ||
                   obj is double ||
                   obj is long ||
                   obj is float ||
                   obj is decimal ||
                   obj is short;
        }

        /// <summary>
        /// BuildFunctionCall("f", 1, true, null) gives "f(1,true,null)", and with no values it
        /// gives "f()". Strings go through JSON, so "x" becomes "x" with its double quotes.
        /// </summary>
        public static string BuildFunctionCall(string name, params object[] values)
        {
            var statement = name + "(" ;
            for (int i = 0; i < values.Length; i++)
            {
                var val = values[i];

                // A comma goes before every value except the first, so there is no trailing comma.
                if(i != 0)
                    statement += ',';

                var converted = JsStringEncodeObject(val) ;
                        
                if (converted == null)
                    throw new Exceptions.JsEvaluationException("Could not construct statement to evaluate due to an unsupported type.");

                statement += converted;
            }

            statement += ")";
            return statement;
        }
    }
}
