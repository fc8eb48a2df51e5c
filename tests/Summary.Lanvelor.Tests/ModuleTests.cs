/*
 * Checks that loading the module's assembly into a fresh host registers twelve features, with the
 * Lanvelor feature first. It also checks that each of the eleven workflow activities can be
 * created by name and carries a display title no other activity shares.
 */
using System.IO;
using System.Linq;
using OrchardCore.Modules;
using OrchardCore.Workflows.Activities;
using Xunit;

namespace Summary.Lanvelor.Tests
{
    // ModuleTests
    public class ModuleTests
    {
        [Fact]
        public void EnablingTheModuleLoadsEveryFeatureAndItsActivities()
        {
            var host = new TestHost().Host;

            var features = host.Features.Select(x => x.Id).ToList();
            Assert.Equal(12, features.Count);
            Assert.Equal(Lanvelor.Features.Lanvelor, features[0]);

            var names = new[]
            {
                "CreateNewIdentityInLanvelorTask", "GetIdentityDetailsByInLanvelorTask", "IdentityExistInLanvelorTask",
                "CreateNewInvoiceInLanvelorTask", "CreateProductInLanvelorTask", "CheckProductIsExistInLanvelorTask",
                "GetProductDetailsInLanvelorTask", "UpdateProductDetailsInLanvelorTask", "CreateQuoteInLanvelorTask",
                "LanvelorCUProductEvent", "LanvelorCUInvoiceEvent",
            };
            foreach (var name in names)
            {
                // Creating an activity by name must return one whose Name matches, so a mismatched
                // registration fails here rather than in the workflow designer.
                Assert.Equal(name, host.CreateActivity(name).Name);
            }
            // The designer lists each activity under its own title.
            Assert.Equal(names.Length, names.Select(x => host.CreateActivity(x).DisplayText.Value).Distinct().Count());
        }
    }
}
