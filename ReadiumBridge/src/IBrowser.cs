/*
 * Abstracts the browser host: evaluating script with or without awaiting a result, and binding
 * named objects into JavaScript.
 */
using System.Threading.Tasks;

namespace ReadiumBridge
{
    public interface IBrowser
    {
        Task<JsResponse> EvaluateScriptAsync(string script);
        void ExecuteScriptAsync(string script);

        void BindJsObject(string jsName, IBindableJavascriptObject jsObject);
    }
}
