/*
 * Exercises the Lanvelor settings group and the change feeds, with a fresh host for each test.
 * SettingsTests posts the settings form and reads the bound LanvelorSettings options back. It
 * checks that a blank fiscal year, or a user without the settings permission, leaves the options
 * unsaved, and it checks the admin menu entry and the permission provider. ChangeFeedTests saves
 * settings, runs the host's background tasks and counts the workflows started and the errors
 * logged. It also triggers the product and invoice events directly to see which id values start a
 * run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using OrchardCore.Security.Permissions;
using Summary.Lanvelor.Settings;
using Xunit;

namespace Summary.Lanvelor.Tests
{
    // SettingsTests
    public class SettingsTests
    {
        [Fact]
        public async Task PostedSettingsAreSavedAndReachTheServicesOptions()
        {
            var test = new TestHost();
            // A new host starts with ApiAddress null, and the later asserts rely on that to tell
            // that nothing was saved.
            Assert.Null(test.Host.Services.GetRequiredService<IOptions<LanvelorSettings>>().Value.ApiAddress);

            await test.SaveSettingsAsync(TestHost.Settings("http://127.0.0.1:5080"));

            var options = test.Host.Services.GetRequiredService<IOptions<LanvelorSettings>>().Value;
            Assert.Equal("http://127.0.0.1:5080", options.ApiAddress);
            // 1405 and true are the defaults from TestHost.Settings, which only the address
            // overrides here.
            Assert.Equal(1405, options.CurrentFiscalYear);
            Assert.True(options.AllowToRunCUInvoiceEvent);
        }

        [Fact]
        public async Task APostWithoutCurrentFiscalYearIsRefused()
        {
            var test = new TestHost();
            var settings = TestHost.Settings();
            // The fiscal year is posted blank, so the returned model state must carry an error
            // under that property's name, and the options must stay unsaved.
            settings["CurrentFiscalYear"] = "";

            var (_, state) = await test.Host.PostSettingsAsync("Lanvelor", settings);

            Assert.False(state.IsValid);
            Assert.True(state.ContainsKey(nameof(LanvelorSettings.CurrentFiscalYear)));
            Assert.Null(test.Host.Services.GetRequiredService<IOptions<LanvelorSettings>>().Value.ApiAddress);
        }

        [Fact]
        public async Task AUserWithoutThePermissionGetsNoEditorAndSavesNothing()
        {
            // The user "ali" gets neither the editor nor a save, while a default host, logged in
            // as the administrator, does open the editor.
            var test = new TestHost("ali");

            Assert.Null(await test.Host.OpenSettingsAsync("Lanvelor"));
            var (editor, _) = await test.Host.PostSettingsAsync("Lanvelor", TestHost.Settings());

            Assert.Null(editor);
            Assert.Null(test.Host.Services.GetRequiredService<IOptions<LanvelorSettings>>().Value.ApiAddress);
            Assert.NotNull(await new TestHost().Host.OpenSettingsAsync("Lanvelor"));
        }

        [Fact]
        public async Task TheAdminMenuHasTheSettingsEntryAndNoOtherMenuIsTouched()
        {
            var host = new TestHost().Host;

            // Three nested Assert.Single calls require exactly one top menu, one item under it and
            // one child, and that child carries the route to the settings group.
            var item = Assert.Single(Assert.Single(Assert.Single(await host.BuildMenuAsync("Admin")).Items).Items);

            Assert.Equal("Lanvelor", item.RouteValues["groupId"]);
            Assert.Equal("OrchardCore.Settings", item.RouteValues["area"]);
            Assert.Equal("ManageLanvelorSettings", Assert.Single(item.Permissions).Name);
            Assert.Empty(await host.BuildMenuAsync("main"));
        }

        [Fact]
        public async Task OnlyAdministratorHoldsThePermissionByDefault()
        {
            var provider = Assert.Single(new TestHost().Host.Services.GetServices<IPermissionProvider>());

            Assert.Equal("ManageLanvelorSettings", Assert.Single(await provider.GetPermissionsAsync()).Name);
            var stereotype = Assert.Single(provider.GetDefaultStereotypes());
            Assert.Equal("Administrator", stereotype.Name);
            Assert.Equal("ManageLanvelorSettings", Assert.Single(stereotype.Permissions).Name);
        }
    }

    // ChangeFeedTests
    public class ChangeFeedTests
    {
        [Theory]
        [InlineData(null)]
        [InlineData("ConnectionString")]
        [InlineData("Organizations")]
        [InlineData("NumberOfEventsPerReuqest")]
        public async Task IncompleteSettingsOpenNoConnectionAndTriggerNothing(string missing)
        {
            var test = new TestHost();
            var settings = TestHost.Settings();
            // The null case keeps every field but turns both event flags off. The other cases
            // blank one required field, or set the events-per-request count to zero, with both
            // flags left on.
            if (missing == null)
            {
                settings["AllowToRunCUProductEvent"] = "false";
                settings["AllowToRunCUInvoiceEvent"] = "false";
            }
            else
            {
                settings[missing] = missing == "NumberOfEventsPerReuqest" ? "0" : "";
            }
            await test.SaveSettingsAsync(settings);

            // The empty error log shows that no connection was tried, since the unreachable server
            // in the next test does produce logged errors.
            Assert.Empty(await test.Host.RunBackgroundTasksAsync());
            Assert.Empty(test.Errors);
        }

        [Fact]
        public async Task AnUnreachableServerIsLoggedByEachFeedAndTriggersNothing()
        {
            var test = new TestHost();
            await test.SaveSettingsAsync(TestHost.Settings());

            Assert.Empty(await test.Host.RunBackgroundTasksAsync());
            // The connection string points at port 9 on loopback, where nothing listens, and each
            // of the two enabled feeds logs one error.
            Assert.Equal(2, test.Errors.Count);
        }

        [Theory]
        [InlineData("LanvelorCUProductEvent", "Lanvelor.Product.Id")]
        [InlineData("LanvelorCUInvoiceEvent", "Lanvelor.Invoice.Id")]
        public async Task AnEventRunsOnlyForAnIntegerIdAndEndsDone(string name, string key)
        {
            var host = new TestHost().Host;

            // A missing key and a non-integer string such as "7a" trigger nothing. The string "7"
            // and the integer 8 are both accepted, and the single outcome is Done.
            Assert.Null(await host.TriggerEventAsync(name, new Dictionary<string, object>()));
            Assert.Null(await host.TriggerEventAsync(name, new Dictionary<string, object> { [key] = "7a" }));
            Assert.Equal("Done", Assert.Single((await host.TriggerEventAsync(name, new Dictionary<string, object> { [key] = "7" })).Outcomes));
            Assert.Equal("Done", Assert.Single((await host.TriggerEventAsync(name, new Dictionary<string, object> { [key] = 8 })).Outcomes));
        }
    }
}
