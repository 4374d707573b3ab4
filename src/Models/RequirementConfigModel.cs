/*
 * Holds the discount id, the requirement id (0 for a new one) and the raw comma-separated email
 * list shown and posted by the configuration view.
 */
using Nop.Web.Framework;
using Nop.Web.Framework.Mvc;

namespace DradaVia.Nop.Plugins.CustomerEmailDiscountRequirement.Models
{
    public class RequirementConfigModel : BaseNopModel
    {
        public int DiscountId { get; set; }

        public int RequirementId { get; set; }

        [NopResourceDisplayName("DradaVia.CustomerEmailDiscountRequirement.Configuration.CustomerEmails")]
        public string CustomerEmails { get; set; }
    }
}
