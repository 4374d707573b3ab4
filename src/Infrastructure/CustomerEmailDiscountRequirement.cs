using Nop.Core;
using Nop.Core.Domain.Customers;
using Nop.Core.Plugins;
using Nop.Services.Configuration;
using Nop.Services.Discounts;
using Nop.Services.Localization;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace DradaVia.Nop.Plugins.CustomerEmailDiscountRequirement.Infrastructure
{

    /// <summary>
    /// Represents a discount requirement plugin that allows 
    /// the discount only for customers with listed emails
    /// </summary>
    public class CustomerEmailDiscountRequirement : BasePlugin, IDiscountRequirementRule
    {
        #region Fields
        private readonly UrlHelper _urlHelper;
        private readonly ISettingService _settingService;
        private readonly IWorkContext _workContext;

        #endregion


        #region Ctor

        /// <summary>
        /// Builds a UrlHelper from the current request, so the plugin must be created while an HTTP
        /// request is in progress.
        /// </summary>
        public CustomerEmailDiscountRequirement(ISettingService settingService, IWorkContext workContext)
        {
            this._settingService = settingService;
            this._workContext = workContext;

            _urlHelper = new UrlHelper(HttpContext.Current.Request.RequestContext);
        }

        #endregion

        #region Methods
        /// <summary>
        /// Check discount requirement
        /// </summary>
        /// <param name="request">Object that contains all information required to check the requirement (Current customer, discount, etc)</param>
        /// <returns>true - requirement is met; otherwise, false</returns>
        public DiscountRequirementValidationResult CheckRequirement(DiscountRequirementValidationRequest request)
        {
            var result = new DiscountRequirementValidationResult();
            result.IsValid = true;
            // The setting key is built from the requirement id, so each requirement keeps its own
            // list.
            var restrictedCustomerEmails = _settingService.GetSettingByKey<string>(string.Format(StringHelper.CustomerEmailsSettingKey, request.DiscountRequirementId), string.Empty, 0, false);
            // An empty or missing list leaves the discount unrestricted rather than blocking
            // everyone.
            if (string.IsNullOrEmpty(restrictedCustomerEmails))
                return result;


            var allowedEmails = restrictedCustomerEmails.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Trim());


            // The customer carried on the request is checked, who may not be the current web user.
            var customerEmail = request.Customer.Email;
            if (string.IsNullOrEmpty(customerEmail) || !allowedEmails.Contains(customerEmail, StringComparer.OrdinalIgnoreCase))
            {
                result = new DiscountRequirementValidationResult();
                result.IsValid = false;
                return result;
            }
            return result;
        }

        /// <summary>
        /// Get URL for rule configuration
        /// </summary>
        /// <param name="discountId">Discount identifier</param>
        /// <param name="discountRequirementId">Discount requirement identifier (if editing)</param>
        /// <returns>URL</returns>
        public string GetConfigurationUrl(int discountId, int? discountRequirementId)
        {
            //The URL to request for configuring the discount requirement rule
            return _urlHelper.Action("RequirementConfig", "CustomerEmailDiscountRequirement",
                new { discountId = discountId, discountRequirementId = discountRequirementId });
        }

        /// <summary>
        /// Install the plugin
        /// </summary>
        public override void Install()
        {
            //locales
            this.AddOrUpdatePluginLocaleResource("DradaVia.CustomerEmailDiscountRequirement.Configuration.GeneralInfoText", "Discount is allowed only for customers from this email list (coma separated)");
            this.AddOrUpdatePluginLocaleResource("DradaVia.CustomerEmailDiscountRequirement.Configuration.CustomerEmails", "Emails");
            this.AddOrUpdatePluginLocaleResource("DradaVia.CustomerEmailDiscountRequirement.Configuration.CustomerEmails.Hint", "Emails");
            base.Install();
        }

        #endregion
    }
}
