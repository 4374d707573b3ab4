// Stand-in for the host platform's core types: only the members the plug-in uses.
using System.Collections.Generic;
using Nop.Core.Domain.Customers;

namespace Nop.Core
{
    /// <summary>
    /// Install does nothing here, while the host's BasePlugin.Install marks the plug-in as
    /// installed.
    /// </summary>
    public interface IWorkContext
    {
        Customer CurrentCustomer { get; set; }
    }

    public class WorkContext : IWorkContext
    {
        public Customer CurrentCustomer { get; set; }
    }
}

namespace Nop.Core.Domain.Customers
{
    public class Customer
    {
        public string Email { get; set; }
    }
}

namespace Nop.Core.Domain.Discounts
{
    public class Discount
    {
        public int Id { get; set; }
        public ICollection<DiscountRequirement> DiscountRequirements { get; } = new List<DiscountRequirement>();
    }

    public class DiscountRequirement
    {
        public int Id { get; set; }
        public string DiscountRequirementRuleSystemName { get; set; }
    }
}

namespace Nop.Core.Plugins
{
    public abstract class BasePlugin
    {
        public virtual void Install() { }
    }
}
