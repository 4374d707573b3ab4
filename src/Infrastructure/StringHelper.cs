namespace DradaVia.Nop.Plugins.CustomerEmailDiscountRequirement.Infrastructure
{
    public static class StringHelper
    {
        /// <summary>
        /// Plugin system name
        /// </summary>
        public static string PluginSystemName => "DradaVia.CustomerEmailDiscountRequirement";
        /// <summary>
        /// Gets a setting key that stores the allowed customer emails of a discount requirement
        /// </summary>
        public static string CustomerEmailsSettingKey => "DradaVia.CustomerEmailDiscountRequirement.Settings.CustomerEmailsSettingKey-{0}";
    }
}
