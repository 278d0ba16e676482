using Xilium.CefGlue;

namespace BpmnVisioMapping
{
    /// <summary>
    /// The request handler of the add-in's embedded browsers: requests go through with the
    /// browser's default handling.
    /// </summary>
    public class DefaultRequestHandler : CefRequestHandler
    {
    }
}
