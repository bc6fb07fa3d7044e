/*
 * Configures the MVC application at start: it registers areas, adds HandleErrorAttribute as a
 * global filter and maps routes, in that order.
 */
using System.Web.Mvc;
using System.Web.Routing;

namespace TelerikSpike
{
    // Note: For instructions on enabling IIS6 or IIS7 classic mode, 
    // visit http://go.microsoft.com/?LinkId=9394801

    public class MvcApplication : System.Web.HttpApplication
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }

        public static void RegisterRoutes(RouteCollection routes)
        {
            // Requests for .axd handlers skip MVC routing and go to their handler.
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            // A request for /Grid/LoadProducts reaches GridController.LoadProducts, and a bare /
            // falls back to Home/Index.
            routes.MapRoute(
                "Default", // Route name
                "{controller}/{action}/{id}", // URL with parameters
                new {controller = "Home", action = "Index", id = UrlParameter.Optional} // Parameter defaults
            );
        }

        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();

            RegisterGlobalFilters(GlobalFilters.Filters);
            RegisterRoutes(RouteTable.Routes);
        }
    }
}
