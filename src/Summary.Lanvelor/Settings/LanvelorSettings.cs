/*
 * Stores the Lanvelor integration options as a section of the site settings, and exposes them both
 * as an admin editor and as IOptions<LanvelorSettings>. The display driver shows and saves the
 * section only for users holding ManageLanvelorSettings, and only inside the "Lanvelor" settings
 * group. After a save it reloads the tenant shell. The configuration class copies the stored
 * section into the options object that services such as IdentityService receive.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using OrchardCore.DisplayManagement.Entities;
using OrchardCore.DisplayManagement.Handlers;
using OrchardCore.DisplayManagement.Views;
using OrchardCore.Entities;
using OrchardCore.Environment.Shell;
using OrchardCore.Mvc.Utilities;
using OrchardCore.Settings;
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace Summary.Lanvelor.Settings
{
    /// <summary>
    /// Holds the values the editor binds to and that LanvelorSettingsConfiguration copies into
    /// options; a new property must be added to both copy lists.
    /// </summary>
    public class LanvelorSettings
    {
        public string ApiAddress { get; set; }
        public String UserName { get; set; }
        public String Password { get; set; }
        public String DbName { get; set; }
        public string ConnectionString { get; set; }
        public bool AllowToRunCUProductEvent { get; set; }
        public bool AllowToRunCUInvoiceEvent { get; set; }
        public int NumberOfEventsPerReuqest { get; set; }
        public string Organizations { get; set; }
        public string SideGroup { get; set; }
        public bool AllowToSumDuplicateProductExist { get; set; }

        /// <summary>
        /// The int is nullable so an empty field binds to null, which [Required] then reports as a
        /// validation error instead of silently storing 0.
        /// </summary>
        [Required]
        public int? CurrentFiscalYear { get; set; }
    }
    /// <summary>
    /// Draws and saves the LanvelorSettings section of ISite in the admin site-settings screens.
    /// </summary>
    public class LanvelorSettingsDisplayDriver : SectionDisplayDriver<ISite, LanvelorSettings>
    {
        private readonly IShellHost _host;
        private readonly ShellSettings _shell;
        private readonly IHttpContextAccessor _httpAccessor;
        private readonly IAuthorizationService _authorize;
        public LanvelorSettingsDisplayDriver(
            IShellHost host,
            ShellSettings settings,
            IHttpContextAccessor httpContext,
            IAuthorizationService authorize)
        {
            _host = host;
            _shell = settings;
            _httpAccessor = httpContext;
            _authorize = authorize; 

        }

        /// <summary>
        /// Fills the "LanvelorSettings_Edit" shape from the stored settings, places it at
        /// Content:5, and shows it only in the "Lanvelor" group.
        /// </summary>
        public override async Task<IDisplayResult> EditAsync(LanvelorSettings settings, BuildEditorContext context)
        {
            var user = _httpAccessor.HttpContext?.User;

            // A request with no user or without ManageLanvelorSettings gets no editor, since null
            // means no shape is shown.
            if (user == null || !await _authorize.AuthorizeAsync(user, Permissions.ManageLanvelorSettings))
            {
                return null;
            }

            // The model is filled inside the callback when the shape is built, not at this call.
            return Initialize<LanvelorSettings>("LanvelorSettings_Edit", model =>
            {

                model.ApiAddress = settings.ApiAddress;
                model.UserName = settings.UserName;
                model.Password = settings.Password;
                model.DbName = settings.DbName;
                model.ConnectionString = settings.ConnectionString;
                model.AllowToRunCUProductEvent = settings.AllowToRunCUProductEvent;
                model.AllowToRunCUInvoiceEvent = settings.AllowToRunCUInvoiceEvent;
                model.NumberOfEventsPerReuqest = settings.NumberOfEventsPerReuqest;
                model.Organizations = settings.Organizations;
                model.SideGroup = settings.SideGroup;
                model.AllowToSumDuplicateProductExist = settings.AllowToSumDuplicateProductExist;
                model.CurrentFiscalYear = settings.CurrentFiscalYear;
            }).Location("Content:5").OnGroup("Lanvelor");
        }

        /// <summary>
        /// Runs the same permission check as EditAsync before binding anything, so a request
        /// without the permission changes no settings.
        /// </summary>
        public override async Task<IDisplayResult> UpdateAsync(LanvelorSettings settings, BuildEditorContext context)
        {
            var user = _httpAccessor.HttpContext?.User;

            if (user == null || !await _authorize.AuthorizeAsync(user, Permissions.ManageLanvelorSettings))
            {
                return null;
            }

            // Settings are bound only when the post belongs to the Lanvelor group, and other groups
            // fall through unchanged.
            if (context.GroupId == "Lanvelor")
            {

                // The form values are bound onto the stored settings object under this driver's
                // prefix.
                await context.Updater.TryUpdateModelAsync(settings, Prefix);
                // The shell is reloaded so the running tenant drops options built from the old
                // values; Configure then builds them again from what was just saved.
                await _host.ReloadShellContextAsync(_shell);
            }
            // The editor is rebuilt from the updated settings, so the page shows the bound values.
            return await EditAsync(settings, context);
        }
    }
    /// <summary>
    /// Fills IOptions&lt;LanvelorSettings&gt; from the site settings instead of from configuration
    /// files.
    /// </summary>
    public class LanvelorSettingsConfiguration : IConfigureOptions<LanvelorSettings>
    {
        private readonly ISiteService _site;
        private readonly ILogger _logger;

        public LanvelorSettingsConfiguration(
            ISiteService site,
            ILogger<LanvelorSettingsConfiguration> logger)
        {
            _site = site;
            _logger = logger;
        }
        /// <summary>
        /// Copies every property of the stored section; a property left out here reaches consumers
        /// with its default value.
        /// </summary>
        public void Configure(LanvelorSettings options)
        {
            // Blocks on the async site-settings call, because IConfigureOptions.Configure is
            // synchronous.
            var settings = _site.GetSiteSettingsAsync().GetAwaiter().GetResult().As<LanvelorSettings>();

            options.ApiAddress = settings.ApiAddress;
            options.UserName = settings.UserName;
            options.Password = settings.Password;
            options.DbName = settings.DbName;
            options.ConnectionString = settings.ConnectionString;
            options.AllowToRunCUProductEvent = settings.AllowToRunCUProductEvent;
            options.AllowToRunCUInvoiceEvent = settings.AllowToRunCUInvoiceEvent;
            options.NumberOfEventsPerReuqest = settings.NumberOfEventsPerReuqest;
            options.Organizations = settings.Organizations;
            options.SideGroup = settings.SideGroup;
            options.AllowToSumDuplicateProductExist = settings.AllowToSumDuplicateProductExist;
            options.CurrentFiscalYear = settings.CurrentFiscalYear;
        }
    }
}
