#pragma warning disable 1591

namespace AspNetCore
{
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"2be4e6bf310097e356da54c520b79bdfc6a3ef29", @"/Views/Items/CreateQuoteInLanvelorTask.Fields.Edit.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"1873bdfc35dcc21f09545a6adcd13f30d8358b74", @"/Views/_ViewImports.cshtml")]
    public partial class Views_Items_CreateQuoteInLanvelorTask_Fields_Edit : OrchardCore.DisplayManagement.Razor.RazorPage<Summary.Lanvelor.Workflows.Task.Quote.Create.CreateQuoteInLanvelorTaskViewModel>
    {
        #line hidden
    }
}
#pragma warning restore 1591
