/*
 * Drives the plug-in's rule and admin controller against the in-memory host services, so each test
 * saves an email list through the controller and reads it back through the form action or the
 * rule's CheckRequirement. The static constructor gives the process a request path and the
 * plug-in's routes once, and each test instance gets a fresh HttpContext, settings and discounts.
 * The rule and the controller share one settings service, which links saving to checking. Routes
 * and locale resources are static and stay shared by every test.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using DradaVia.Nop.Plugins.CustomerEmailDiscountRequirement.Controllers;
using DradaVia.Nop.Plugins.CustomerEmailDiscountRequirement.Infrastructure;
using DradaVia.Nop.Plugins.CustomerEmailDiscountRequirement.Models;
using Nop.Core;
using Nop.Core.Domain.Customers;
using Nop.Core.Domain.Discounts;
using Nop.Services.Configuration;
using Nop.Services.Discounts;
using Nop.Services.Localization;
using Nop.Services.Security;
using Xunit;

public class RequirementTests
{
    static RequirementTests()
    {
        // What ASP.NET hosting sets on the app domain: the application's virtual path
        AppDomain.CurrentDomain.SetData(".appVPath", "/");
        // RouteTable.Routes is process-wide, so the plug-in's routes are added once here rather
        // than for each test instance.
        new RouteProvider().RegisterRoutes(RouteTable.Routes);
    }

    private readonly SettingService _settings = new SettingService();
    /// <summary>
    /// A second discount lets a test save a requirement that belongs to another discount.
    /// </summary>
    private readonly DiscountService _discounts = new DiscountService(new Discount { Id = 1 }, new Discount { Id = 2 });
    private readonly WorkContext _workContext = new WorkContext { CurrentCustomer = new Customer() };
    private readonly CustomerEmailDiscountRequirement _rule;
    private readonly CustomerEmailDiscountRequirementController _controller;

    public RequirementTests()
    {
        // URL generation in GetConfigurationUrl reads the current request, so each test needs its
        // own context.
        HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(null));
        // The host's discount page is in the admin area
        HttpContext.Current.Request.RequestContext.RouteData.DataTokens["area"] = "admin";
        _rule = new CustomerEmailDiscountRequirement(_settings, _workContext);
        _controller = new CustomerEmailDiscountRequirementController(new PermissionService(StandardPermissionProvider.ManageDiscounts), _discounts, _settings);
    }

    /// <summary>
    /// Requirement id 0 asks for a new requirement. RouteValueDictionary turns the public
    /// properties of the JSON data object into entries, so NewRequirementId can be read by name.
    /// </summary>
    private int Save(int discountId, int requirementId, string emails)
    {
        var result = _controller.SaveRequirementConfig(new RequirementConfigModel { DiscountId = discountId, RequirementId = requirementId, CustomerEmails = emails });
        return (int)new RouteValueDictionary(((JsonResult)result).Data)["NewRequirementId"];
    }

    /// <summary>
    /// Always reads the form of discount 1.
    /// </summary>
    private string FormEmails(int? requirementId) =>
        ((RequirementConfigModel)((ViewResult)_controller.RequirementConfig(1, requirementId)).Model).CustomerEmails;

    [Fact]
    public void InstallStoresTheTextsOfTheForm()
    {
        _rule.Install();
        // The display name comes from the resource that Install stored, so it reads "Emails" only
        // after Install has run.
        Assert.Equal("Emails", ModelMetadataProviders.Current.GetMetadataForProperty(null, typeof(RequirementConfigModel), "CustomerEmails").DisplayName);
        Assert.StartsWith("Discount is allowed", LocalizationExtensions.GetResource("DradaVia.CustomerEmailDiscountRequirement.Configuration.GeneralInfoText"));
    }

    [Fact]
    public void ConfigurationUrlIsThePluginRoute()
    {
        Assert.Equal("/CustomerEmailDiscountRequirement/RequirementConfig?discountId=1&discountRequirementId=3", _rule.GetConfigurationUrl(1, 3));
        // With no requirement id, the query string has no discountRequirementId parameter.
        Assert.Equal("/CustomerEmailDiscountRequirement/RequirementConfig?discountId=1", _rule.GetConfigurationUrl(1, null));
    }

    [Fact]
    public void FormShowsTheListSavedForTheRequirement()
    {
        var id = Save(1, 0, "a@x.com");
        Assert.Equal("a@x.com", FormEmails(id));
        // A form opened with no requirement id shows an empty string, not null.
        Assert.Equal("", FormEmails(null));
    }

    [Fact]
    public void SaveAddsTheRequirementOnceAndStoresItsList()
    {
        var id = Save(1, 0, "a@x.com");
        // This is the first requirement of any discount, so UpdateDiscount gives it the highest
        // existing id, 0, plus 1.
        Assert.Equal(1, id);
        // Saving with an existing id keeps that id and replaces its list instead of adding a
        // second requirement.
        Assert.Equal(id, Save(1, id, "b@x.com"));
        var requirement = Assert.Single(_discounts.GetDiscountById(1).DiscountRequirements);
        Assert.Equal(StringHelper.PluginSystemName, requirement.DiscountRequirementRuleSystemName);
        Assert.Equal("b@x.com", FormEmails(id));
    }

    [Theory]
    [InlineData("a@x.com, b@x.com", "b@x.com", true)] // entries are trimmed
    [InlineData("a@x.com, b@x.com", "c@x.com", false)]
    [InlineData("a@x.com", "A@X.com", true)] // letter case is ignored
    [InlineData(null, "c@x.com", true)] // an empty list restricts no one
    [InlineData("a@x.com", null, false)] // a customer with no email
    public void CheckRequirementLetsOnlyListedEmailsThrough(string emails, string email, bool valid)
    {
        // Each case saves a new requirement to discount 1 on a fresh controller, so its id is 1.
        var id = Save(1, 0, emails);
        var request = new DiscountRequirementValidationRequest { DiscountRequirementId = id, Customer = new Customer { Email = email } };
        Assert.Equal(valid, _rule.CheckRequirement(request).IsValid);
    }

    [Fact]
    public void WithoutThePermissionBothActionsAreDenied()
    {
        // No names are granted, so Authorize fails for every permission.
        var controller = new CustomerEmailDiscountRequirementController(new PermissionService(), _discounts, _settings);
        Assert.Equal("Access denied", ((ContentResult)controller.RequirementConfig(1, null)).Content);
        Assert.Equal("Access denied", ((ContentResult)controller.SaveRequirementConfig(new RequirementConfigModel { DiscountId = 1 })).Content);
    }

    [Fact]
    public void AnUnknownDiscountIsAnError() => Assert.Throws<ArgumentException>(() => Save(9, 0, ""));

    [Fact]
    public void ARequirementOfAnotherDiscountIsTreatedAsNew()
    {
        // This saves requirement 1 on discount 2. Saving on discount 1 with that id adds a new
        // requirement, which gets the highest id, 1, plus 1, which is 2.
        var other = Save(2, 0, "");
        Assert.NotEqual(other, Save(1, other, ""));
        Assert.Single(_discounts.GetDiscountById(1).DiscountRequirements);
    }
}
