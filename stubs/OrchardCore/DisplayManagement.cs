// Stand-in for OrchardCore's site settings, display drivers, navigation, permissions and Razor
// pages, as far as the module and its views call them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OrchardCore.DisplayManagement.Handlers;
using OrchardCore.DisplayManagement.ModelBinding;
using OrchardCore.DisplayManagement.Views;
using OrchardCore.Entities;
using OrchardCore.Security.Permissions;
using OrchardCore.Settings;

namespace OrchardCore.Entities
{
    // IEntity
    public interface IEntity
    {
        JObject Properties { get; }
    }

    // EntityExtensions
    public static class EntityExtensions
    {
        /// <summary>
        /// The section stored under the type's name; a new one when absent.
        /// </summary>
        public static T As<T>(this IEntity entity) where T : new()
        {
            var section = entity.Properties[typeof(T).Name];
            return section == null ? new T() : section.ToObject<T>();
        }

        public static void Put<T>(this IEntity entity, T section)
        {
            entity.Properties[typeof(T).Name] = JObject.FromObject(section);
        }
    }
}

namespace OrchardCore.Settings
{
    // ISite
    public interface ISite : IEntity
    {
    }

    // SiteSettings
    public class SiteSettings : ISite
    {
        public JObject Properties { get; set; } = new JObject();
    }

    // ISiteService
    public interface ISiteService
    {
        Task<ISite> GetSiteSettingsAsync();
        Task UpdateSiteSettingsAsync(ISite site);
    }

    /// <summary>
    /// Keeps the site's sections in one JSON file.
    /// </summary>
    public class FileSiteService : ISiteService
    {
        private readonly string _path;

        public FileSiteService(string path)
        {
            _path = path;
        }

        public Task<ISite> GetSiteSettingsAsync()
        {
            ISite site = File.Exists(_path)
                ? new SiteSettings { Properties = JObject.Parse(File.ReadAllText(_path)) }
                : new SiteSettings();
            return Task.FromResult(site);
        }

        public Task UpdateSiteSettingsAsync(ISite site)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
            File.WriteAllText(_path, site.Properties.ToString(Formatting.Indented));
            return Task.CompletedTask;
        }
    }
}

namespace OrchardCore.Environment.Shell
{
    // ShellSettings
    public class ShellSettings
    {
        public string Name { get; set; } = "Default";
    }

    // IShellHost
    public interface IShellHost
    {
        Task ReloadShellContextAsync(ShellSettings settings);
    }
}

namespace OrchardCore.Security.Permissions
{
    // Permission
    public class Permission
    {
        // The claim type under which a user holds a permission
        public const string ClaimType = "Permission";

        public Permission(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; }
        public string Description { get; }
    }

    // IPermissionProvider
    public interface IPermissionProvider
    {
        Task<IEnumerable<Permission>> GetPermissionsAsync();
        IEnumerable<PermissionStereotype> GetDefaultStereotypes();
    }

    // PermissionStereotype
    public class PermissionStereotype
    {
        public string Name { get; set; }
        public IEnumerable<Permission> Permissions { get; set; }
    }
}

namespace Microsoft.AspNetCore.Authorization
{
    // AuthorizationServiceExtensions
    public static class PermissionAuthorizationExtensions
    {
        /// <summary>
        /// True when the user holds the permission, that is carries a claim naming it.
        /// </summary>
        public static Task<bool> AuthorizeAsync(this IAuthorizationService service, ClaimsPrincipal user, Permission permission)
        {
            // This stub ignores the service and only looks for a claim of type Permission carrying
            // the permission's name. OrchardCore sends the check through the registered
            // authorization handlers, which also grant a permission through one that implies it.
            return Task.FromResult(user.HasClaim(Permission.ClaimType, permission.Name));
        }
    }
}

namespace OrchardCore.Navigation
{
    // INavigationProvider
    public interface INavigationProvider
    {
        Task BuildNavigationAsync(string name, NavigationBuilder builder);
    }

    // MenuItem
    public class MenuItem
    {
        public LocalizedString Text { get; set; }
        public string Position { get; set; }
        public IDictionary<string, object> RouteValues { get; set; } = new Dictionary<string, object>();
        public IList<Permission> Permissions { get; } = new List<Permission>();
        public bool LocalNav { get; set; }
        public IList<MenuItem> Items { get; set; } = new List<MenuItem>();
    }

    // NavigationBuilder
    public class NavigationBuilder
    {
        public IList<MenuItem> Items { get; } = new List<MenuItem>();

        public NavigationBuilder Add(LocalizedString caption, Action<NavigationItemBuilder> itemBuilder)
            => Add(caption, null, itemBuilder);

        public NavigationBuilder Add(LocalizedString caption, string position, Action<NavigationItemBuilder> itemBuilder)
        {
            // An item whose caption has the same Name as an existing one is reused here, so
            // repeated Add calls merge into one entry. OrchardCore's builder appends a new item on
            // each call and leaves merging to its navigation manager.
            var item = Items.FirstOrDefault(x => x.Text.Name == caption.Name);
            if (item == null)
            {
                Items.Add(item = new MenuItem { Text = caption, Position = position });
            }
            itemBuilder?.Invoke(new NavigationItemBuilder(item));
            return this;
        }
    }

    // NavigationItemBuilder
    public class NavigationItemBuilder : NavigationBuilder
    {
        private readonly MenuItem _item;

        public NavigationItemBuilder(MenuItem item)
        {
            _item = item;
            foreach (var child in item.Items)
            {
                Items.Add(child);
            }
            item.Items = Items;
        }

        public NavigationItemBuilder Action(string action, string controller, object routeValues)
        {
            _item.RouteValues = new Dictionary<string, object> { ["action"] = action, ["controller"] = controller };
            foreach (var value in new Microsoft.AspNetCore.Routing.RouteValueDictionary(routeValues))
            {
                _item.RouteValues[value.Key] = value.Value;
            }
            return this;
        }

        public NavigationItemBuilder Permission(Permission permission)
        {
            _item.Permissions.Add(permission);
            return this;
        }

        public NavigationItemBuilder LocalNav()
        {
            _item.LocalNav = true;
            return this;
        }
    }
}

namespace OrchardCore.DisplayManagement.ModelBinding
{
    // IUpdateModel
    public interface IUpdateModel
    {
        ModelStateDictionary ModelState { get; }
        Task<bool> TryUpdateModelAsync<TModel>(TModel model, string prefix) where TModel : class;
    }

    /// <summary>
    /// Binds posted form values (under "prefix.Name", or "Name") to a model's properties, then
    /// validates its DataAnnotations into ModelState.
    /// </summary>
    public class FormUpdateModel : IUpdateModel
    {
        private readonly IDictionary<string, string> _form;

        public FormUpdateModel(IDictionary<string, string> form)
        {
            _form = form;
        }

        public ModelStateDictionary ModelState { get; } = new ModelStateDictionary();

        public Task<bool> TryUpdateModelAsync<TModel>(TModel model, string prefix) where TModel : class
        {
            foreach (var property in typeof(TModel).GetProperties().Where(x => x.CanWrite))
            {
                if (!_form.TryGetValue($"{prefix}.{property.Name}", out var value) && !_form.TryGetValue(property.Name, out value))
                {
                    continue;
                }
                try
                {
                    var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    property.SetValue(model, string.IsNullOrEmpty(value) && type != typeof(string)
                        ? null
                        : TypeDescriptor.GetConverter(type).ConvertFromInvariantString(value));
                }
                catch (Exception)
                {
                    ModelState.AddModelError(property.Name, $"The value '{value}' is not valid for {property.Name}.");
                }
            }
            var results = new List<ValidationResult>();
            Validator.TryValidateObject(model, new ValidationContext(model), results, true);
            foreach (var result in results)
            {
                ModelState.AddModelError(result.MemberNames.FirstOrDefault() ?? "", result.ErrorMessage);
            }
            return Task.FromResult(ModelState.IsValid);
        }
    }
}

namespace OrchardCore.DisplayManagement.Views
{
    // IDisplayResult
    public interface IDisplayResult
    {
    }

    /// <summary>
    /// A shape of a type with its model, where it is placed, and the settings group it belongs to.
    /// </summary>
    public class ShapeResult : IDisplayResult
    {
        public ShapeResult(string shapeType, object model)
        {
            ShapeType = shapeType;
            Model = model;
        }

        public string ShapeType { get; }
        public object Model { get; }
        public string Zone { get; private set; }
        public string GroupId { get; private set; }

        public ShapeResult Location(string location)
        {
            Zone = location;
            return this;
        }

        public ShapeResult OnGroup(string groupId)
        {
            GroupId = groupId;
            return this;
        }
    }
}

namespace OrchardCore.DisplayManagement.Handlers
{
    // BuildEditorContext
    public class BuildEditorContext
    {
        public string GroupId { get; set; }
        public IUpdateModel Updater { get; set; }
    }

    // IDisplayDriver
    public interface IDisplayDriver<TModel>
    {
        Task<IDisplayResult> BuildEditorAsync(TModel model, BuildEditorContext context);
        Task<IDisplayResult> UpdateEditorAsync(TModel model, BuildEditorContext context);
    }
}

namespace OrchardCore.DisplayManagement.Entities
{
    /// <summary>
    /// Edits one section of an entity. A post saves the section into the entity only when the
    /// driver answered and the model state is valid.
    /// </summary>
    public abstract class SectionDisplayDriver<TModel, TSection> : IDisplayDriver<TModel>
        where TModel : IEntity where TSection : new()
    {
        public string Prefix { get; set; } = typeof(TSection).Name;

        public virtual Task<IDisplayResult> EditAsync(TSection section, BuildEditorContext context)
            => Task.FromResult<IDisplayResult>(null);

        public virtual Task<IDisplayResult> UpdateAsync(TSection section, BuildEditorContext context)
            => EditAsync(section, context);

        public Task<IDisplayResult> BuildEditorAsync(TModel model, BuildEditorContext context)
            => EditAsync(model.As<TSection>(), context);

        public async Task<IDisplayResult> UpdateEditorAsync(TModel model, BuildEditorContext context)
        {
            var section = model.As<TSection>();
            var result = await UpdateAsync(section, context);
            if (result != null && context.Updater.ModelState.IsValid)
            {
                model.Put(section);
            }
            return result;
        }

        protected ShapeResult Initialize<T>(string shapeType, Action<T> initialize) where T : new()
        {
            // This stub runs initialize at once on a plain new T. OrchardCore defers it until the
            // shape is created for display.
            var model = new T();
            initialize(model);
            return new ShapeResult(shapeType, model);
        }
    }
}

namespace OrchardCore.DisplayManagement.Razor
{
    // RazorPage
    public abstract class RazorPage<TModel> : Microsoft.AspNetCore.Mvc.Razor.RazorPage<TModel>
    {
        private IViewLocalizer _t;

        public IViewLocalizer T
        {
            get
            {
                if (_t == null)
                {
                    _t = Context.RequestServices.GetRequiredService<IViewLocalizer>();
                    (_t as Microsoft.AspNetCore.Mvc.ViewFeatures.IViewContextAware)?.Contextualize(ViewContext);
                }
                return _t;
            }
        }
    }
}
