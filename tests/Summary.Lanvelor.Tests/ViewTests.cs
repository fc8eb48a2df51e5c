/*
 * Renders the settings editor and the views of every registered workflow activity in a host whose
 * settings were saved, and checks that the saved and configured values appear in the HTML.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Workflows.Activities;
using Xunit;

namespace Summary.Lanvelor.Tests
{
    // ViewTests
    public class ViewTests
    {
        [Fact]
        public async Task TheSettingsEditorAndEveryActivitysViewsRenderWithTheirValues()
        {
            var test = new TestHost();
            await test.SaveSettingsAsync(TestHost.Settings("http://127.0.0.1:5080"));

            var shape = await test.Host.OpenSettingsAsync("Lanvelor");
            Assert.Contains("name=\"ApiAddress\" value=\"http://127.0.0.1:5080\"", await test.Host.RenderShapeAsync(shape.ShapeType, shape.Model));

            var activities = test.Host.Services.GetServices<IActivity>().ToList();
            // Of the eleven activities, event activities render only Thumbnail and Design, while
            // tasks also render Edit. Edit views must contain a fieldset, and the others an h4
            // heading.
            Assert.Equal(11, activities.Count);
            foreach (var activity in activities)
            {
                var views = await test.Host.RenderActivityAsync(activity);
                var kinds = activity is EventActivity ? new[] { "Thumbnail", "Design" } : new[] { "Thumbnail", "Design", "Edit" };
                Assert.Equal(kinds, views.Select(x => x.Kind));
                Assert.All(views, x => Assert.Contains(x.Kind == "Edit" ? "<fieldset" : "<h4", x.Html));
            }

            var task = test.Host.CreateActivity("GetIdentityDetailsByInLanvelorTask");
            await test.Host.ConfigureActivityAsync(task, new Dictionary<string, string> { ["SearchKind"] = "Mobile", ["Filter"] = "09120000001", ["Output"] = "Customer" });
            var edit = (await test.Host.RenderActivityAsync(task)).Single(x => x.Kind == "Edit").Html;
            Assert.Contains("name=\"Filter\" value=\"09120000001\"", edit);
            // The Mobile search kind is posted by name but rendered as the selected option whose
            // value is 2.
            Assert.Contains("<option selected=\"selected\" value=\"2\">Mobile</option>", edit);
        }
    }
}
