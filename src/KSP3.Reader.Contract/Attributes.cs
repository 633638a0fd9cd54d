using System;
using System.Linq;

namespace KSP3.Reader.Contract.Attributes
{
    /// <summary>A request to the Reader service that answers a T.</summary>
    public interface IReturn<T>
    {
    }

    public interface IRouteInfo
    {
        string Path { get; }
    }

    /// <summary>The path of the service that a request is POSTed to.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class RouteAttribute : Attribute, IRouteInfo
    {
        public RouteAttribute(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public static class IReturnHelper
    {
        public static IRouteInfo GetUrl(object request)
        {
            var route = request.GetType().GetCustomAttributes(typeof(RouteAttribute), false).Cast<RouteAttribute>().FirstOrDefault();
            return route ?? throw new NotSupportedException($"No route for {request.GetType().Name}");
        }
    }

    /// <summary>The JSON body of a failed call.</summary>
    public class ApiException
    {
        public string Message { get; set; }
    }
}
