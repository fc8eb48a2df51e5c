/*
 * Renders the edit form fields for a workflow task that creates an identity: one labeled row per
 * view-model property, each paired with a value read from the injected Lanvelor settings, followed
 * by a client script. ExecuteAsync reads the options once and defines a local RenderEditor helper
 * that writes one row's three-column markup. It then calls that helper eight times in fixed order.
 * The script relies on that markup: it finds each row through its row="Property" wrapper to show
 * or hide it as the customer and supplier switches change. The signed-in user's name, with a
 * suffix for one role, is embedded in the script to prefill the user name field.
 */
#pragma warning disable 1591

namespace AspNetCore
{
    using global::Microsoft.Extensions.Options;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Http;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
    using global::OrchardCore.DisplayManagement;
    using global::OrchardCore.DisplayManagement.Views;
    using global::OrchardCore.Mvc.Utilities;
    #line hidden
    using Microsoft.AspNetCore.Razor;
    using Microsoft.AspNetCore.Razor.Runtime;
    #line 1 "/Views/_ViewImports.cshtml"
    using System.Globalization
    #line default
    #line hidden
    ;
    #line 2 "/Views/_ViewImports.cshtml"
    using System.Security.Claims

    #line default
    #line hidden
    ;
    #line 3 "/Views/_ViewImports.cshtml"
    using System.Threading.Tasks

    #line default
    #line hidden
    ;
    #line 4 "/Views/_ViewImports.cshtml"
    using Microsoft.AspNetCore.Mvc

    #line default
    #line hidden
    ;
    #line 5 "/Views/_ViewImports.cshtml"
    using Microsoft.AspNetCore.Mvc.Rendering

    #line default
    #line hidden
    ;
    #line 6 "/Views/_ViewImports.cshtml"
    using Microsoft.AspNetCore.Mvc.ViewFeatures

    #line default
    #line hidden
    ;
    #line 7 "/Views/_ViewImports.cshtml"
    using Microsoft.Extensions.Localization

    #line default
    #line hidden
    ;
    #line 8 "/Views/_ViewImports.cshtml"
    using Microsoft.Extensions.Options

    #line default
    #line hidden
    ;
    #line 9 "/Views/_ViewImports.cshtml"
    using OrchardCore.Admin.Models

    #line default
    #line hidden
    ;
    #line 10 "/Views/_ViewImports.cshtml"
    using OrchardCore.ContentManagement.Display.ContentDisplay

    #line default
    #line hidden
    ;
    #line 11 "/Views/_ViewImports.cshtml"
    using OrchardCore.ContentManagement.Display.Models

    #line default
    #line hidden
    ;
    #line 12 "/Views/_ViewImports.cshtml"
    using OrchardCore.ContentManagement.Metadata.Models

    #line default
    #line hidden
    ;
    #line 13 "/Views/_ViewImports.cshtml"
    using OrchardCore.ContentManagement.Routing

    #line default
    #line hidden
    ;
    #line 18 "/Views/_ViewImports.cshtml"
    using OrchardCore.DisplayManagement.ModelBinding

    #line default
    #line hidden
    ;
    #line 20 "/Views/_ViewImports.cshtml"
    using OrchardCore.DisplayManagement.Notify

    #line default
    #line hidden
    ;
    #line 21 "/Views/_ViewImports.cshtml"
    using System.Collections.Immutable

    #line default
    #line hidden
    ;
    #line 22 "/Views/_ViewImports.cshtml"
    using System.Diagnostics

    #line default
    #line hidden
    ;
    #line 23 "/Views/_ViewImports.cshtml"
    using Microsoft.AspNetCore.Html

    #line default
    #line hidden
    ;
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"4cdab43e2432684b8056ef5bd13e1d3bc9663751", @"/Views/Items/CreateNewIdentityInLanvelorTask.fields.Edit.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"1873bdfc35dcc21f09545a6adcd13f30d8358b74", @"/Views/_ViewImports.cshtml")]
    public partial class Views_Items_CreateNewIdentityInLanvelorTask_fields_Edit : OrchardCore.DisplayManagement.Razor.RazorPage<Summary.Lanvelor.Workflows.Task.Identity.Create.CreateNewIdentityInLanvelorTaskViewModel>
    {
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("form-control"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("placeholder", new global::Microsoft.AspNetCore.Html.HtmlString("خیر"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private string __tagHelperStringValueBuffer;
        private Microsoft.AspNetCore.Mvc.TagHelpers.LabelTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_LabelTagHelper;
        private Microsoft.AspNetCore.Mvc.TagHelpers.InputTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper;
        private OrchardCore.DisplayManagement.TagHelpers.InputIsDisabledTagHelper __OrchardCore_DisplayManagement_TagHelpers_InputIsDisabledTagHelper;
        private Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Created on first access, so a render that never opens a tag-helper scope skips the
        /// allocation. The two delegates start and end a writing scope that buffers tag-helper
        /// child content apart from the main output.
        /// </summary>
        private Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        #pragma warning disable 1998
        /// <summary>
        /// Writes the whole page in source order. Each BeginContext/EndContext pair records the
        /// position and length of one written chunk and whether it is literal text, and does not
        /// change what is written.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
#line 3 "/Views/Items/CreateNewIdentityInLanvelorTask.fields.Edit.cshtml"
  
    // Settings are read once per render, and every row below takes its right-hand value from this
    // same instance.
    var lanvelor = _options.Value;

#line default
#line hidden
            BeginContext(134, 2, true);
            WriteLiteral("\r\n");
            EndContext();
#line 6 "/Views/Items/CreateNewIdentityInLanvelorTask.fields.Edit.cshtml"
  
    // Writes one form row: the label in the first column, the rendered Model.TaskEditor.Editor
    // shape in the middle, and the setting value in the last. The row="Property" attribute on the
    // outer div is what the script's closest('div[row="Property"]') lookups match, so renaming it
    // stops the rows from being shown or hidden.
    async Task RenderEditor(IHtmlContent property, object setting)
    {
        WriteLiteral(@"<div class=""form-group"" row=""Property"">
        <div class=""row align-items-center"">
            <div class=""col-md-4 col-xl-6"">
                ");
        // LabelFor returns IHtmlContent, so Write emits the label markup as-is rather than
        // encoding it again.
        Write(property);
        WriteLiteral("\r\n            </div>\r\n            <div class=\"col-md-6\">");
        // Awaiting DisplayAsync inside the helper keeps each row's markup contiguous, because the
        // next literal is written only after the shape's HTML.
        Write(await DisplayAsync(Model.TaskEditor.Editor));
        WriteLiteral("</div>\r\n            <div class=\"col-md-2 col-xl-4\">");
        // The setting arrives as object, so Write HTML-encodes its string form; for a bool setting
        // this prints True or False.
        Write(setting);
        WriteLiteral("</div>\r\n        </div>\r\n    </div>\r\n");
    }
    // Name of the signed-in user, used as the prefix the script puts on new user names. It is null
    // when the identity carries no name claim.
    var currentUser = User.Identity.Name;

#line default
#line hidden
            EndContext();
#line 21 "/Views/Items/CreateNewIdentityInLanvelorTask.fields.Edit.cshtml"
     // Users in this role get an _S suffix, so a user named op1 yields the prefix op1_S.
     if (User.IsInRole("SupplyersOperators"))
    {
        currentUser = $"{currentUser}_S";
    }

#line default
#line hidden
            BeginContext(5726, 24, true);
            WriteLiteral("    ");
            EndContext();
            BeginContext(5750, 167, false);
#line 26 "/Views/Items/CreateNewIdentityInLanvelorTask.fields.Edit.cshtml"
// Rows appear in this call order. The script finds rows by input id, not by position, so
// reordering these calls changes only the layout.
await RenderEditor(Html.LabelFor(m => m.ID, new { @class = "col-form-label" }), lanvelor.IsCustomerCodeForFactor);

#line default
#line hidden
            EndContext();
            BeginContext(5917, 6, true);
            WriteLiteral("\r\n    ");
            EndContext();
            BeginContext(5924, 224, false);
#line 27 "/Views/Items/CreateNewIdentityInLanvelorTask.fields.Edit.cshtml"
await RenderEditor(Html.LabelFor(m => m.Title, new { @class = "col-form-label" }), lanvelor.IsCustomerNameForFactor);

#line default
#line hidden
            EndContext();
            BeginContext(6149, 6, true);
            WriteLiteral("\r\n    ");
            EndContext();
            BeginContext(6156, 221, false);
#line 28 "/Views/Items/CreateNewIdentityInLanvelorTask.fields.Edit.cshtml"
await RenderEditor(Html.LabelFor(m => m.IsCustomer, new { @class = "col-form-label" }), lanvelor.IsCustomer);

#line default
#line hidden
            EndContext();
            BeginContext(6378, 6, true);
            WriteLiteral("\r\n    ");
            EndContext();
            BeginContext(6385, 219, false);
#line 29 "/Views/Items/CreateNewIdentityInLanvelorTask.fields.Edit.cshtml"
await RenderEditor(Html.LabelFor(m => m.IsSupplyer, new { @class = "col-form-label" }), lanvelor.IsSupplyer);

#line default
#line hidden
            EndContext();
            BeginContext(6605, 6, true);
            WriteLiteral("\r\n    ");
            EndContext();
            BeginContext(6612, 224, false);
#line 30 "/Views/Items/CreateNewIdentityInLanvelorTask.fields.Edit.cshtml"
await RenderEditor(Html.LabelFor(m => m.IsBlackList, new { @class = "col-form-label" }), lanvelor.IsBlackList);

#line default
#line hidden
            EndContext();
            BeginContext(6837, 6, true);
            WriteLiteral("\r\n    ");
            EndContext();
            BeginContext(6844, 221, false);
#line 31 "/Views/Items/CreateNewIdentityInLanvelorTask.fields.Edit.cshtml"
// BedId is paired with the debtor account code setting. The script shows this row only while the
// IsCustomer switch is checked.
await RenderEditor(Html.LabelFor(m => m.BedId, new { @class = "col-form-label" }), lanvelor.IsDebtorAccountCodeForAccounting);

#line default
#line hidden
            EndContext();
            BeginContext(7067, 6, true);
            WriteLiteral("\r\n    ");
            EndContext();
            BeginContext(7074, 191, false);
#line 32 "/Views/Items/CreateNewIdentityInLanvelorTask.fields.Edit.cshtml"
// TafsiliCodeCode here and CreditTafsiliCodeCode below both display the same IsTafsilCode setting.
await RenderEditor(Html.LabelFor(m => m.TafsiliCodeCode, new { @class = "col-form-label" }), lanvelor.IsTafsilCode);

#line default
#line hidden
            EndContext();
            BeginContext(7266, 6, true);
            WriteLiteral("\r\n    ");
            EndContext();
            BeginContext(7273, 224, false);
#line 34 "/Views/Items/CreateNewIdentityInLanvelorTask.fields.Edit.cshtml"
await RenderEditor(Html.LabelFor(m => m.CreditTafsiliCodeCode, new { @class = "col-form-label" }), lanvelor.IsTafsilCode);

#line default
#line hidden
            EndContext();
            BeginContext(7498, 6, true);
            WriteLiteral("\r\n    ");
            EndContext();
            BeginContext(7505, 229, false);
#line 36 "/Views/Items/CreateNewIdentityInLanvelorTask.fields.Edit.cshtml"
await RenderEditor(Html.LabelFor(m => m.NationalCode, new { @class = "col-form-label" }), lanvelor.IsNationalCodeForAccounting);

#line default
#line hidden
            EndContext();
            BeginContext(7735, 234, true);
            // showHideAccountHolder ties the BedId and TafsiliCode rows to the IsCustomer switch,
            // and showHideAccountSupplyer ties the CreditTafsiliCode row to IsSupplyer. The
            // element ids in these selectors must match the ids the editors render, or the
            // switches have no visible effect.
            WriteLiteral("\r\n\r\n\r\n    <script asp-location=\"Body\">\r\n        $(function () {\r\n\r\n\r\n\r\n            function showHideAccountHolder() {\r\n                if ($(\'#ItemTaskEditorViewModel_Editor_IsCustomer\').is(\':checked\')) {\r\n                    $(\'#BedId\').closest(\'div[row=\"Property\"]\').show();\r\n                    $(\'#TafsiliCode\').closest(\'div[row=\"Property\"]\').show();\r\n                }\r\n                else {\r\n                    $(\'#BedId\').closest(\'div[row=\"Property\"]\').hide();\r\n                    $(\'#TafsiliCode\').closest(\'div[row=\"Property\"]\').hide();\r\n                }\r\n\r\n            }\r\n\r\n            function showHideAccountSupplyer() {\r\n                if ($(\'#ItemTaskEditorViewModel_Editor_IsSupplyer\').is(\':checked\')) {\r\n                    $(\'#CreditTafsiliCode\').closest(\'div[row=\"Property\"]\').show();\r\n                }\r\n                else {\r\n                    $(\'#CreditTafsiliCode\').closest(\'div[row=\"Property\"]\').hide();\r\n                }\r\n            }\r\n\r\n            function showHideNationalCode() {\r\n                if ($(\'#ItemTaskEditorViewModel_Editor_IsCustomer\').is(\':checked\') || ");
            // lanvelorSwitchChangeHandler runs once at load so the visible rows match the switches'
            // initial state before any change event fires. It then runs again on every change of
            // either switch.
            WriteLiteral(@"$('#ItemTaskEditorViewModel_Editor_IsSupplyer').is(':checked') || (!$('#ItemTaskEditorViewModel_Editor_IsCustomer').is(':checked') && !$('#ItemTaskEditorViewModel_Editor_IsSupplyer').is(':checked'))) {
                    $('#ItemTaskEditorViewModel_Editor_NationalCode').closest('div[row=""Property""]').show();
                }
                else {
                    $('#ItemTaskEditorViewModel_Editor_NationalCode').closest('div[row=""Property""]').hide();
                }
            }

            function lanvelorSwitchChangeHandler(e) {
                showHideAccountHolder();
                showHideAccountSupplyer();
                showHideNationalCode();
            }
            lanvelorSwitchChangeHandler();
            $('#ItemTaskEditorViewModel_Editor_IsCustomer').change(lanvelorSwitchChangeHandler);
            $('#ItemTaskEditorViewModel_Editor_IsSupplyer').change(lanvelorSwitchChangeHandler);


            //Code For Username Edit
            $(""#ID"").attr(""style"", ""direction: ltr;"");
            $(""#UserName"").attr(""style"", ""direction: ltr;"");
            if ($(""#UserName"").val() == """") {
 ");
            // The prefill handler is bound only when the user name box starts empty, so a user
            // name that already exists is not rewritten. Once the handler is bound, any change to
            // ID or UserName sets UserName to the prefix, an underscore and the changed box's
            // value. Setting the value through .val() fires no change event, so the handler does
            // not trigger itself.
            WriteLiteral("               $(\"#ID,#UserName\").change(function () {\r\n                    var val = $(this).val();\r\n                        $(\"#UserName\").val(");
            EndContext();
            BeginContext(7969, 39, false);
#line 75 "/Views/Items/CreateNewIdentityInLanvelorTask.fields.Edit.cshtml"
                                      // The prefix is escaped with JavaScriptEncoder and wrapped
                                      // in double quotes to form a JavaScript string literal.
                                      // Html.Raw keeps Razor from HTML-encoding it a second time,
                                      // which would corrupt the script. Example: prefix op1_S and
                                      // ID 1001 give op1_S_1001. A null name outside the role
                                      // falls back to an empty string, giving _1001.
                                      Write(Html.Raw($@"""{global::System.Text.Encodings.Web.JavaScriptEncoder.Default.Encode(currentUser ?? string.Empty)}_"" + val"));

#line default
#line hidden
            EndContext();
            BeginContext(8008, 194, true);
            // Closes the change handler, the empty-user-name check, the jQuery ready callback and
            // the script element. These braces pair with text opened in the earlier literals, so
            // edits to either must keep them balanced.
            WriteLiteral(");\r\n                });               \r\n            }\r\n        });\r\n    </script>\r\n");
            EndContext();
        }
        #pragma warning restore 1998
        /// <summary>
        /// Set by dependency injection when the page is activated, before ExecuteAsync runs; until
        /// then the property holds null.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.Extensions.Options.IOptions<Summary.Lanvelor.Settings.LanvelorSettings> _options { get; private set; } = null;
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = null;
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = null;
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = null;
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = null;
        /// <summary>
        /// Strongly typed helper whose LabelFor expressions above take display names and
        /// for-attributes from the task view model's metadata.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Summary.Lanvelor.Workflows.Task.Identity.Create.CreateNewIdentityInLanvelorTaskViewModel> Html { get; private set; } = null;
        #pragma warning disable 1998
        /// <summary>
        /// Writes fixed Persian label text directly as a literal, with no encoding. The method
        /// awaits nothing and completes synchronously, as do the other label writers below.
        /// </summary>
        private async global::System.Threading.Tasks.Task WriteUserNameLabelAsync()
        {
            WriteLiteral("نام کاربری");
        }
        private async global::System.Threading.Tasks.Task WriteAccountCodeLabelAsync()
        {
            WriteLiteral("کد طرف حساب");
        }
        private async global::System.Threading.Tasks.Task WriteAccountNameLabelAsync()
        {
            WriteLiteral("نام طرف حساب");
        }
        private async global::System.Threading.Tasks.Task WriteIsCustomerLabelAsync()
        {
            WriteLiteral("آیا طرف حساب خریدار است؟");
        }
        private async global::System.Threading.Tasks.Task WriteIsSupplyerLabelAsync()
        {
            WriteLiteral("آیا طرف حساب فروشنده است؟");
        }
        private async global::System.Threading.Tasks.Task WriteIsBlackListLabelAsync()
        {
            WriteLiteral("آیا طرف حساب در بلک لیست است؟");
        }
        private async global::System.Threading.Tasks.Task WriteDebtorHeadingLabelAsync()
        {
            WriteLiteral("سرفصل بدهکاری");
        }
        private async global::System.Threading.Tasks.Task WriteNationalCodeLabelAsync()
        {
            WriteLiteral("کد ملی");
        }
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
