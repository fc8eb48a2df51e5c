// Stand-in for OrchardCore's part at run time, plainly and in one place: it loads a module's
// features from its manifest, builds the services, and does what the admin pages, the workflow
// designer, the workflow engine and the background task scheduler do with them. The example and
// the tests both use it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Claims;
using System.Text.Encodings.Web;
using System.Text.Unicode;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using OrchardCore.BackgroundTasks;
using OrchardCore.Data;
using OrchardCore.DisplayManagement.Handlers;
using OrchardCore.DisplayManagement.ModelBinding;
using OrchardCore.DisplayManagement.Views;
using OrchardCore.Environment.Shell;
using OrchardCore.Navigation;
using OrchardCore.Security.Permissions;
using OrchardCore.Settings;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;
using OrchardCore.Workflows.Services;
using OrchardCore.Workflows.ViewModels;

namespace OrchardCore.Modules
{
    /// <summary>
    /// One tenant running one module, for one user. The user named Administrator is in the
    /// Administrator role and holds the permissions that the permission providers give it; any
    /// other user holds none. A shell reload rebuilds the services on their next use.
    /// </summary>
    public class ModuleHost : IShellHost, IDisposable
    {
        public const string Administrator = "admin";

        private readonly Assembly _module;
        private readonly string _sitePath;
        private readonly string _userName;
        private readonly ILoggerProvider _loggerProvider;
        private readonly CurrentRequest _http = new CurrentRequest();
        private ServiceProvider _services;
        private IServiceScope _scope;

        public ModuleHost(Assembly module, string sitePath, string userName = Administrator, ILoggerProvider loggerProvider = null)
        {
            _module = module;
            _sitePath = sitePath;
            _userName = userName;
            _loggerProvider = loggerProvider;
        }

        /// <summary>
        /// The manifest's features, each after the features it depends on.
        /// </summary>
        public IList<FeatureAttribute> Features
        {
            get
            {
                var declared = _module.GetCustomAttributes<FeatureAttribute>().ToList();
                var ordered = new List<FeatureAttribute>();
                void Visit(FeatureAttribute feature)
                {
                    if (ordered.Contains(feature)) return;
                    foreach (var dependency in feature.Dependencies ?? Array.Empty<string>())
                    {
                        Visit(declared.FirstOrDefault(x => x.Id == dependency)
                            ?? throw new InvalidOperationException($"Feature {feature.Id} depends on {dependency}, which is not declared."));
                    }
                    ordered.Add(feature);
                }
                declared.ForEach(Visit);
                return ordered;
            }
        }

        /// <summary>
        /// The services of the current request.
        /// </summary>
        public IServiceProvider Services
        {
            get
            {
                if (_services == null)
                {
                    Build();
                }
                return _scope.ServiceProvider;
            }
        }

        public Task ReloadShellContextAsync(ShellSettings settings)
        {
            // Options and services already built keep the old settings until the shell is rebuilt.
            _scope?.Dispose();
            _services?.Dispose();
            _services = null;
            return Task.CompletedTask;
        }

        private void Build()
        {
            var services = new ServiceCollection();
            services.AddLogging(builder =>
            {
                builder.AddFilter("System.Net.Http", LogLevel.Warning);
                builder.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
                if (_loggerProvider != null) builder.AddProvider(_loggerProvider);
                else builder.AddSimpleConsole(x => x.SingleLine = true);
            });
            services.AddLocalization();
            services.AddOptions();
            services.AddAuthorizationCore();
            services.AddSingleton<ISiteService>(new FileSiteService(_sitePath));
            services.AddSingleton<IShellHost>(this);
            services.AddSingleton(new ShellSettings());
            services.AddSingleton<IDbConnectionAccessor, SqlConnectionAccessor>();
            services.AddSingleton<IHttpContextAccessor>(_http);
            services.AddSingleton<TriggeredEvents>();
            services.AddScoped<IWorkflowManager, WorkflowManager>();
            services.AddSingleton(new System.Diagnostics.DiagnosticListener("Microsoft.AspNetCore"));
            services.AddSingleton<System.Diagnostics.DiagnosticSource>(x => x.GetRequiredService<System.Diagnostics.DiagnosticListener>());
            services.AddWebEncoders(x => x.TextEncoderSettings = new TextEncoderSettings(UnicodeRanges.All));
            services.AddControllersWithViews().AddApplicationPart(_module).AddViewLocalization();
            services.AddSingleton<IWebHostEnvironment>(new HostEnvironment { ApplicationName = _module.GetName().Name });

            var startups = _module.GetTypes().Where(x => typeof(StartupBase).IsAssignableFrom(x) && !x.IsAbstract).ToList();
            foreach (var feature in Features)
            {
                foreach (var startup in startups.Where(x => x.GetCustomAttribute<FeatureAttribute>()?.Id == feature.Id))
                {
                    ((StartupBase)Activator.CreateInstance(startup)).ConfigureServices(services);
                }
            }

            _services = services.BuildServiceProvider();
            _scope = _services.CreateScope();

            var claims = new List<Claim> { new Claim(ClaimTypes.Name, _userName) };
            if (_userName == Administrator)
            {
                claims.Add(new Claim(ClaimTypes.Role, "Administrator"));
                claims.AddRange(_scope.ServiceProvider.GetServices<IPermissionProvider>()
                    .SelectMany(x => x.GetDefaultStereotypes())
                    .Where(x => x.Name == "Administrator")
                    .SelectMany(x => x.Permissions)
                    .Select(x => new Claim(Permission.ClaimType, x.Name)));
            }
            _http.HttpContext = new DefaultHttpContext
            {
                User = new ClaimsPrincipal(new ClaimsIdentity(claims, "Host")),
                RequestServices = _scope.ServiceProvider,
            };
        }

        // The admin menu of that name, as the navigation providers build it.
        public async Task<IList<MenuItem>> BuildMenuAsync(string name = "admin")
        {
            var builder = new NavigationBuilder();
            foreach (var provider in Services.GetServices<INavigationProvider>())
            {
                await provider.BuildNavigationAsync(name, builder);
            }
            return builder.Items;
        }

        // The settings editor of that group, or null when no driver gives one.
        public async Task<ShapeResult> OpenSettingsAsync(string groupId)
        {
            var site = await Services.GetRequiredService<ISiteService>().GetSiteSettingsAsync();
            var context = new BuildEditorContext { GroupId = groupId, Updater = new FormUpdateModel(new Dictionary<string, string>()) };
            foreach (var driver in Services.GetServices<IDisplayDriver<ISite>>())
            {
                if (await driver.BuildEditorAsync(site, context) is ShapeResult shape && shape.GroupId == groupId)
                {
                    return shape;
                }
            }
            return null;
        }

        /// <summary>
        /// Posts the form through the settings drivers; the site is saved only when the model state
        /// is valid.
        /// </summary>
        public async Task<(ShapeResult Editor, ModelStateDictionary ModelState)> PostSettingsAsync(string groupId, IDictionary<string, string> form)
        {
            var siteService = Services.GetRequiredService<ISiteService>();
            var site = await siteService.GetSiteSettingsAsync();
            var context = new BuildEditorContext { GroupId = groupId, Updater = new FormUpdateModel(form) };
            ShapeResult editor = null;
            foreach (var driver in Services.GetServices<IDisplayDriver<ISite>>())
            {
                editor = await driver.UpdateEditorAsync(site, context) as ShapeResult ?? editor;
            }
            if (editor != null && context.Updater.ModelState.IsValid)
            {
                await siteService.UpdateSiteSettingsAsync(site);
            }
            return (editor, context.Updater.ModelState);
        }

        // The registered activity of that name, as the designer adds it to a workflow.
        public IActivity CreateActivity(string name)
        {
            return Services.GetServices<IActivity>().FirstOrDefault(x => x.Name == name)
                ?? throw new ArgumentException($"No activity is named {name}.");
        }

        /// <summary>
        /// Posts the editor's values through the activity's driver; the model state tells what
        /// was refused.
        /// </summary>
        public async Task<ModelStateDictionary> ConfigureActivityAsync(IActivity activity, IDictionary<string, string> form)
        {
            var updater = new FormUpdateModel(form);
            await DriverOf(activity).UpdateEditorAsync(activity, updater);
            return updater.ModelState;
        }

        /// <summary>
        /// The activity's Thumbnail, Design and Edit HTML, as the workflow designer shows them; an
        /// activity whose driver has no editor model has no Edit.
        /// </summary>
        public async Task<IList<(string Kind, string Html)>> RenderActivityAsync(IActivity activity)
        {
            var model = (dynamic)Activator.CreateInstance(typeof(ActivityViewModel<>).MakeGenericType(activity.GetType()));
            model.Activity = (dynamic)activity;
            var views = new List<(string, string)>
            {
                ("Thumbnail", await RenderShapeAsync($"{activity.Name}_Fields_Thumbnail", model)),
                ("Design", await RenderShapeAsync($"{activity.Name}_Fields_Design", model)),
            };
            var editor = DriverOf(activity).BuildEditor(activity);
            if (editor != null)
            {
                views.Add(("Edit", await RenderShapeAsync($"{activity.Name}_Fields_Edit", editor)));
            }
            return views;
        }

        /// <summary>
        /// Renders the shape with the module's compiled view named after it (A_B_C is A.B.C.cshtml
        /// under Views/Items or Views; the view engine matches compiled views whatever the case).
        /// </summary>
        public async Task<string> RenderShapeAsync(string shapeType, object model)
        {
            var file = shapeType.Replace('_', '.') + ".cshtml";
            var engine = Services.GetRequiredService<IRazorViewEngine>();
            var found = engine.GetView(null, "/Views/Items/" + file, isMainPage: true);
            var view = (found.Success ? found : engine.GetView(null, "/Views/" + file, isMainPage: true)).EnsureSuccessful(null).View;
            var context = new ActionContext(_http.HttpContext, new RouteData(), new ActionDescriptor());
            var viewData = new ViewDataDictionary(Services.GetRequiredService<IModelMetadataProvider>(), context.ModelState) { Model = model };
            using var writer = new StringWriter();
            var tempData = Services.GetRequiredService<ITempDataDictionaryFactory>().GetTempData(_http.HttpContext);
            await view.RenderAsync(new ViewContext(context, view, viewData, tempData, writer, new HtmlHelperOptions()));
            return writer.ToString();
        }

        // The driver that edits the activity.
        private IActivityDisplayDriver DriverOf(IActivity activity)
        {
            return Services.GetServices<IActivityDisplayDriver>().First(x => x.ActivityType == activity.GetType());
        }

        public Task<ActivityExecutionResult> ExecuteAsync(IActivity activity, WorkflowExecutionContext context)
        {
            return activity.ExecuteAsync(context, new ActivityContext { Activity = activity });
        }

        public Task<ActivityExecutionResult> TriggerEventAsync(string name, IDictionary<string, object> input)
        {
            return Services.GetRequiredService<IWorkflowManager>().TriggerEventAsync(name, input);
        }

        /// <summary>
        /// Runs each background task once, and gives the events that ran meanwhile.
        /// </summary>
        public async Task<IList<(string Name, IDictionary<string, object> Input, ActivityExecutionResult Result)>> RunBackgroundTasksAsync()
        {
            var triggered = Services.GetRequiredService<TriggeredEvents>();
            triggered.Clear();
            foreach (var task in Services.GetServices<IBackgroundTask>())
            {
                await task.DoWorkAsync(Services, CancellationToken.None);
            }
            return triggered.ToList();
        }

        public void Dispose()
        {
            _scope?.Dispose();
            _services?.Dispose();
        }

        // The web host's environment, which the view engine and the view localizer read.
        private class HostEnvironment : IWebHostEnvironment
        {
            public string ApplicationName { get; set; }
            public string EnvironmentName { get; set; } = "Production";
            public string ContentRootPath { get; set; } = AppContext.BaseDirectory;
            public IFileProvider ContentRootFileProvider { get; set; } = new NullFileProvider();
            public string WebRootPath { get; set; } = AppContext.BaseDirectory;
            public IFileProvider WebRootFileProvider { get; set; } = new NullFileProvider();
        }

        // The current request, one for the host's whole life rather than one per async flow.
        private class CurrentRequest : IHttpContextAccessor
        {
            public HttpContext HttpContext { get; set; }
        }
    }
}
