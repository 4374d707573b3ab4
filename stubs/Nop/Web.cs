// Stand-in for the host platform's web framework: only the members the plug-in and its view use.
using System.ComponentModel;
using System.Web.Helpers;
using System.Web.Mvc;
using System.Web.Routing;
using Nop.Services.Localization;

namespace Nop.Web.Framework
{
    public class NopResourceDisplayNameAttribute : DisplayNameAttribute
    {
        public NopResourceDisplayNameAttribute(string resourceKey) : base(resourceKey) { }

        public override string DisplayName => LocalizationExtensions.GetResource(DisplayNameValue);
    }
}

namespace Nop.Web.Framework.Mvc
{
    public class BaseNopModel { }
}

namespace Nop.Web.Framework.Mvc.Routes
{
    public interface IRouteProvider
    {
        void RegisterRoutes(RouteCollection routes);
        int Priority { get; }
    }
}

namespace Nop.Web.Framework.Security
{
    public class AdminAntiForgeryAttribute : FilterAttribute, IAuthorizationFilter
    {
        private readonly bool _ignore;

        public AdminAntiForgeryAttribute(bool ignore) { _ignore = ignore; }

        public void OnAuthorization(AuthorizationContext filterContext)
        {
            if (!_ignore)
                AntiForgery.Validate();
        }
    }
}

namespace Nop.Web.Framework.ViewEngines.Razor
{
    /// <summary>
    /// The views' base page (pageBaseType in Web.config): T reads the installed locale resources
    /// </summary>
    public abstract class WebViewPage<TModel> : System.Web.Mvc.WebViewPage<TModel>
    {
        public string T(string resourceKey) => LocalizationExtensions.GetResource(resourceKey);
    }
}

namespace Nop.Admin.Controllers
{
    public abstract class BaseAdminController : Controller { }
}
