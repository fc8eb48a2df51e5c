/*
 * Razor page for editing an UpdateProductDetailsInLanvelorTaskViewModel, which the OrchardCore
 * RazorPage base exposes as its Model type; the page body writes nothing, so rendering it produces
 * empty output.
 */
namespace AspNetCore
{
    using System.Text.Encodings.Web;
    using System.Runtime.CompilerServices;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Html;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
    using OrchardCore.DisplayManagement;
    using OrchardCore.DisplayManagement.Razor;
    using OrchardCore.DisplayManagement.Zones;

    /// <summary>
    /// Each attribute pairs a view source path with its SHA1 checksum, one for the shared imports
    /// file and one for this view's markup.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"1873bdfc35dcc21f09545a6adcd13f30d8358b74", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"80504cb0be6be38b77fa7b4567874279a8c91d3a", @"/Views/Items/UpdateProductDetailsInLanvelorTask.fields.Edit.cshtml")]
    public class Views_Items_UpdateProductDetailsInLanvelorTask_fields_Edit : global::OrchardCore.DisplayManagement.Razor.RazorPage<global::Summary.Lanvelor.Workflows.Task.Product.Update.UpdateProductDetailsInLanvelorTaskViewModel>
    {
        #pragma warning disable 1998
        /// <summary>
        /// The body is empty, so nothing is awaited or written; warning 1998 (async method lacking
        /// await) is suppressed around it for that reason.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
        }
        #pragma warning restore 1998

    }
}
