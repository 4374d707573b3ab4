/*
 * Serves the admin screen that configures a discount requirement limiting a discount to a list of
 * customer emails. RequirementConfig reads the stored list from a setting keyed by the requirement
 * id and renders the view. SaveRequirementConfig adds the requirement to the discount if it does
 * not exist yet, writes the list under the same key and returns the requirement id as JSON. Both
 * actions check the discount management permission before doing anything else.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using Nop.Admin.Controllers;
using Nop.Services.Configuration;
using Nop.Services.Discounts;
using Nop.Services.Security;
using DradaVia.Nop.Plugins.CustomerEmailDiscountRequirement.Infrastructure;
using DradaVia.Nop.Plugins.CustomerEmailDiscountRequirement.Models;
using Nop.Web.Framework.Security;
using Nop.Core.Domain.Discounts;

namespace DradaVia.Nop.Plugins.CustomerEmailDiscountRequirement.Controllers
{
    public class CustomerEmailDiscountRequirementController : BaseAdminController
    {
        private readonly IPermissionService _permissionService;
        private readonly IDiscountService _discountService;
        private readonly ISettingService _settingService;

        public CustomerEmailDiscountRequirementController(IPermissionService permissionService,
            IDiscountService discountService,
            ISettingService settingService)
        {
            this._permissionService = permissionService;
            this._discountService = discountService;
            this._settingService = settingService;
        }
        public ActionResult RequirementConfig(int discountId, int? discountRequirementId)
        {
            if (!_permissionService.Authorize(StandardPermissionProvider.ManageDiscounts))
                return Content("Access denied");

            // A null discountRequirementId (a requirement not yet created) formats the key with 0,
            // giving a key ending in "-0". A missing setting yields an empty list.
            var emailsString = _settingService.GetSettingByKey<string>(string.Format(StringHelper.CustomerEmailsSettingKey, discountRequirementId ?? 0), string.Empty);

            var model = new RequirementConfigModel()
            {
                DiscountId = discountId,
                RequirementId = discountRequirementId ?? 0,
                CustomerEmails = emailsString
            };
            return View("~/Plugins/DradaVia.CustomerEmailDiscountRequirement/Views/CustomerEmailDiscountRequirement/RequirementConfig.cshtml", model);
        }

        [HttpPost]
        [AdminAntiForgery(true)]
        public ActionResult SaveRequirementConfig(RequirementConfigModel model)
        {
            if (!_permissionService.Authorize(StandardPermissionProvider.ManageDiscounts))
                return Content("Access denied");

            //load discount
            Discount discount = _discountService.GetDiscountById(model.DiscountId);
            // An unknown discount id throws instead of returning a JSON error.
            if (discount == null)
                throw new ArgumentException("Discount could not be loaded");

            // A RequirementId of 0, or an id not found on this discount, leaves this null, so a
            // new requirement is created below.
            DiscountRequirement discountRequirement = discount.DiscountRequirements
                .FirstOrDefault(dr => dr.Id == model.RequirementId);

            //new requirement
            if (discountRequirement == null)
            {
                discountRequirement = new DiscountRequirement()
                {
                    DiscountRequirementRuleSystemName = StringHelper.PluginSystemName
                };
                discount.DiscountRequirements.Add(discountRequirement);
                // The setting key below is built from discountRequirement.Id, so the new
                // requirement is saved with the discount before that key is formatted.
                _discountService.UpdateDiscount(discount);
            }

            //save restricted customer emails
            _settingService.SetSetting(string.Format(StringHelper.CustomerEmailsSettingKey, discountRequirement.Id), model.CustomerEmails);

            // NewRequirementId gives the page the id of a requirement created by this call.
            // DenyGet matches the POST-only action.
            return Json(new { Result = true, NewRequirementId = discountRequirement.Id }, JsonRequestBehavior.DenyGet);
        }
    }
}
