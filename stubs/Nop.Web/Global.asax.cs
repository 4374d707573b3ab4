// Stand-in for the host platform's web app: in-memory services, the plug-in's routes and controller, and
// one controller of its own that asks the plug-in for its configuration URL and checks discount 1 with it.
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using DradaVia.Nop.Plugins.CustomerEmailDiscountRequirement.Controllers;
using DradaVia.Nop.Plugins.CustomerEmailDiscountRequirement.Infrastructure;
using Nop.Core;
using Nop.Core.Domain.Customers;
using Nop.Core.Domain.Discounts;
using Nop.Services.Configuration;
using Nop.Services.Discounts;
using Nop.Services.Security;

namespace Nop.Web
{
    public class MvcApplication : HttpApplication
    {
        public static readonly SettingService Settings = new SettingService();
        public static readonly DiscountService Discounts = new DiscountService(new Discount { Id = 1 });
        // The signed-in admin's permissions
        private static readonly PermissionService Permissions = new PermissionService(StandardPermissionProvider.ManageDiscounts);

        /// <summary>
        /// Creates the plug-in for the current request, with the admin signed in
        /// </summary>
        public static CustomerEmailDiscountRequirement Rule() =>
            new CustomerEmailDiscountRequirement(Settings, new WorkContext { CurrentCustomer = new Customer() });

        protected void Application_Start()
        {
            new RouteProvider().RegisterRoutes(RouteTable.Routes);
            // The host's discount pages are in the admin area, where the plug-in's route is
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}").DataTokens["area"] = "admin";
            DependencyResolver.SetResolver(type => type == typeof(CustomerEmailDiscountRequirementController)
                ? new CustomerEmailDiscountRequirementController(Permissions, Discounts, Settings) : null, type => new object[0]);
            Rule().Install();
        }
    }

    public class DiscountController : Controller
    {
        public ActionResult Requirement(int discountId, int? discountRequirementId) =>
            Redirect(MvcApplication.Rule().GetConfigurationUrl(discountId, discountRequirementId));

        public ActionResult Check(int discountId, string email)
        {
            var customer = new Customer { Email = email };
            var rule = MvcApplication.Rule();
            var applies = MvcApplication.Discounts.GetDiscountById(discountId).DiscountRequirements
                .Where(r => r.DiscountRequirementRuleSystemName == StringHelper.PluginSystemName)
                .All(r => rule.CheckRequirement(new DiscountRequirementValidationRequest { DiscountRequirementId = r.Id, Customer = customer }).IsValid);
            return Content(applies ? "The discount applies" : "The discount does not apply");
        }
    }
}
