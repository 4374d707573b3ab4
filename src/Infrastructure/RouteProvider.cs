/*
 * Maps "CustomerEmailDiscountRequirement/{action}" to the plugin controller in the admin area,
 * restricted to the plugin's controller namespace.
 */
using Nop.Web.Framework.Mvc.Routes;
using System.Web.Mvc;
using System.Web.Routing;

namespace DradaVia.Nop.Plugins.CustomerEmailDiscountRequirement.Infrastructure
{
    public class RouteProvider : IRouteProvider
    {
        public void RegisterRoutes(RouteCollection routes)
        {
            var route = routes.MapRoute("CustomerEmailDiscountRequirementRoutes",
                            "CustomerEmailDiscountRequirement/{action}",
                            new { controller = "CustomerEmailDiscountRequirement" },
                            new[] { "DradaVia.Nop.Plugins.CustomerEmailDiscountRequirement.Controllers" }
            );
            route.DataTokens.Add("area", "admin");

            // MapRoute appends the route at the end of the collection, so it is moved to index 0
            // to be matched before earlier routes.
            routes.Remove(route);
            routes.Insert(0, route);
        }
        public int Priority
        {
            get
            {
                return 0;
            }
        }
    }
}
