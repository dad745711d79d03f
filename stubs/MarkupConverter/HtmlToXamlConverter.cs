// Stand-in for the MarkupConverter library's HtmlToXamlConverter (not served): a plain conversion of an HTML
// fragment into WPF flow-content XAML. Block tags (p, div, br, li, headings) start paragraphs, b/strong,
// i/em and u become Bold, Italic and Underline, other tags are dropped and entities are decoded.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;

namespace MarkupConverter
{
    public static class HtmlToXamlConverter
    {
        private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private static readonly Regex Token = new Regex(@"<\s*(/?)\s*([a-zA-Z0-9]+)[^>]*>|[^<]+|<", RegexOptions.Compiled);
        private static readonly Dictionary<string, string> Inlines = new Dictionary<string, string>
        {
            { "b", "Bold" }, { "strong", "Bold" }, { "i", "Italic" }, { "em", "Italic" }, { "u", "Underline" }
        };
        private static readonly HashSet<string> Blocks = new HashSet<string>
        {
            "p", "div", "br", "li", "h1", "h2", "h3", "h4", "h5", "h6", "tr"
        };

        /// <summary>
        /// Returns a FlowDocument when asFlowDocument is true, else a Section.
        /// </summary>
        public static string ConvertHtmlToXaml(string htmlString, bool asFlowDocument)
        {
            var root = asFlowDocument ? "FlowDocument" : "Section";
            var xaml = new StringBuilder();
            xaml.Append("<").Append(root).Append(" xmlns=\"").Append(XamlNamespace).Append("\"><Paragraph>");
            var open = new Stack<string>();
            foreach (Match token in Token.Matches(htmlString ?? string.Empty))
            {
                if (!token.Groups[2].Success)
                {
                    xaml.Append(SecurityElement.Escape(WebUtility.HtmlDecode(token.Value)));
                    continue;
                }
                var name = token.Groups[2].Value.ToLowerInvariant();
                var closing = token.Groups[1].Value == "/";
                string inline;
                if (Blocks.Contains(name))
                {
                    foreach (var element in open) xaml.Append("</").Append(element).Append(">");
                    xaml.Append("</Paragraph><Paragraph>");
                    foreach (var element in open.ToArray().Reverse()) xaml.Append("<").Append(element).Append(">");
                }
                else if (Inlines.TryGetValue(name, out inline))
                {
                    if (!closing)
                    {
                        open.Push(inline);
                        xaml.Append("<").Append(inline).Append(">");
                    }
                    else if (open.Count > 0 && open.Peek() == inline)
                    {
                        xaml.Append("</").Append(open.Pop()).Append(">");
                    }
                }
            }
            while (open.Count > 0) xaml.Append("</").Append(open.Pop()).Append(">");
            xaml.Append("</Paragraph></").Append(root).Append(">");
            return xaml.ToString();
        }
    }
}
