using System.Collections.Generic;

namespace HttpServerHost
{
    /// <summary>Called around every service call the web host makes (the program registers one in its container).</summary>
    public interface IActionFilter
    {
        void OnActionExecuting(ActionExecutingContext filterContext);

        void OnActionExecuted(ActionExecutedContext filterContext);
    }

    /// <summary>The request a service call answers.</summary>
    public class ActionRequest
    {
        public ActionRequest(IDictionary<string, string> headers)
        {
            Headers = headers;
        }

        /// <summary>The request's headers; names compare without case, as in HTTP.</summary>
        public IDictionary<string, string> Headers { get; }
    }

    /// <summary>Given to the filter before the service method runs.</summary>
    public class ActionExecutingContext
    {
        public ActionExecutingContext(ActionRequest request)
        {
            Request = request;
        }

        public ActionRequest Request { get; }
    }

    /// <summary>Given to the filter after the service method ran.</summary>
    public class ActionExecutedContext
    {
        public ActionExecutedContext(ActionRequest request)
        {
            Request = request;
        }

        public ActionRequest Request { get; }
    }
}
