// Stand-in for the host platform's services, kept in memory: only the members the plug-in uses.
using System.Collections.Generic;
using System.Linq;
using Nop.Core.Domain.Customers;
using Nop.Core.Domain.Discounts;
using Nop.Core.Plugins;

namespace Nop.Services.Configuration
{
    public interface ISettingService
    {
        /// <summary>
        /// Here storeId and loadSharedValueIfNotFound are ignored and one value is kept per key,
        /// while the host's service looks values up per store and can fall back to the shared
        /// value.
        /// </summary>
        T GetSettingByKey<T>(string key, T defaultValue = default(T), int storeId = 0, bool loadSharedValueIfNotFound = false);
        void SetSetting<T>(string key, T value);
    }

    public class SettingService : ISettingService
    {
        private readonly Dictionary<string, object> _settings = new Dictionary<string, object>();

        public T GetSettingByKey<T>(string key, T defaultValue = default(T), int storeId = 0, bool loadSharedValueIfNotFound = false) =>
            _settings.TryGetValue(key, out var value) ? (T)value : defaultValue;

        public void SetSetting<T>(string key, T value) => _settings[key] = value;
    }
}

namespace Nop.Services.Discounts
{
    public interface IDiscountService
    {
        Discount GetDiscountById(int discountId);
        void UpdateDiscount(Discount discount);
    }

    public class DiscountService : IDiscountService
    {
        private readonly Discount[] _discounts;

        public DiscountService(params Discount[] discounts) { _discounts = discounts; }

        public Discount GetDiscountById(int discountId) => _discounts.FirstOrDefault(d => d.Id == discountId);

        /// <summary>
        /// Gives each new requirement the next free id, as the database does
        /// </summary>
        public void UpdateDiscount(Discount discount)
        {
            foreach (var requirement in discount.DiscountRequirements.Where(r => r.Id == 0))
                requirement.Id = _discounts.SelectMany(d => d.DiscountRequirements).Max(r => r.Id) + 1;
        }
    }

    public interface IDiscountRequirementRule
    {
        DiscountRequirementValidationResult CheckRequirement(DiscountRequirementValidationRequest request);
        string GetConfigurationUrl(int discountId, int? discountRequirementId);
    }

    public class DiscountRequirementValidationRequest
    {
        public int DiscountRequirementId { get; set; }
        public Customer Customer { get; set; }
    }

    public class DiscountRequirementValidationResult
    {
        public bool IsValid { get; set; }
    }
}

namespace Nop.Services.Security
{
    public interface IPermissionService
    {
        bool Authorize(string permission);
    }

    public class PermissionService : IPermissionService
    {
        private readonly string[] _granted;

        public PermissionService(params string[] granted) { _granted = granted; }

        /// <summary>
        /// Grants only the names passed to the constructor, while the host's service checks the
        /// current customer's roles.
        /// </summary>
        public bool Authorize(string permission) => _granted.Contains(permission);
    }

    public static class StandardPermissionProvider
    {
        public const string ManageDiscounts = "ManageDiscounts";
    }
}

namespace Nop.Services.Localization
{
    public static class LocalizationExtensions
    {
        private static readonly Dictionary<string, string> Resources = new Dictionary<string, string>();

        public static void AddOrUpdatePluginLocaleResource(this BasePlugin plugin, string resourceName, string resourceValue) =>
            Resources[resourceName] = resourceValue;

        public static string GetResource(string resourceName) =>
            Resources.TryGetValue(resourceName, out var value) ? value : resourceName;
    }
}
