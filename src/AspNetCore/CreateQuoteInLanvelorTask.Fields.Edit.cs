/*
 * Renders the edit form for a Lanvelor create-quote workflow task, typed to
 * CreateQuoteInLanvelorTaskViewModel. ExecuteAsync writes markup in the order of its calls. It
 * registers a Buttons section and a Scripts section for the layout to place. It renders three
 * named shapes, each given the same model. Between them it writes fieldsets of inputs whose values
 * are fixed in the markup. Only SellOrderNumber is bound to the model, through the typed Html
 * helper. The script wires the test button to a fetch against a relative API path and shows the
 * parsed reply in an alert.
 */
#pragma warning disable 1591

namespace AspNetCore
{
    #line hidden
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.Routing;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using OrchardCore.DisplayManagement.Razor;
    using OrchardCore.DisplayManagement.TagHelpers;
    using Microsoft.AspNetCore.Routing;
    using System;
    using System.Security.Claims;
    using System.Text.Encodings.Web;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.Extensions.Localization;
    using Microsoft.Extensions.Options;
    using OrchardCore.DisplayManagement;
    using OrchardCore.DisplayManagement.Html;
    using OrchardCore.DisplayManagement.Layout;
    using OrchardCore.DisplayManagement.Title;




    /// <summary>
    /// SHA1 checksums of the view file and the imports file that Razor hosting uses to tell whether
    /// this class still matches those sources.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"2be4e6bf310097e356da54c520b79bdfc6a3ef29", @"/Views/Items/CreateQuoteInLanvelorTask.Fields.Edit.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"1873bdfc35dcc21f09545a6adcd13f30d8358b74", @"/Views/_ViewImports.cshtml")]

    public class Views_Items_CreateQuoteInLanvelorTask_Fields_Edit : OrchardCore.DisplayManagement.Razor.RazorPage<Summary.Lanvelor.Workflows.Task.Quote.Create.CreateQuoteInLanvelorTaskViewModel>
    {
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("form-control"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("placeholder", new global::Microsoft.AspNetCore.Html.HtmlString("0"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_3 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("placeholder", new global::Microsoft.AspNetCore.Html.HtmlString("خیر"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_4 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("placeholder", new global::Microsoft.AspNetCore.Html.HtmlString("SellPrice"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Creates the scope manager on first access and reuses it, binding it to the page's
        /// StartTagHelperWritingScope and EndTagHelperWritingScope so tag helper output can be
        /// buffered.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        private string __tagHelperStringValueBuffer;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.LabelTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_LabelTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.InputTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper;
        private global::OrchardCore.DisplayManagement.TagHelpers.InputIsDisabledTagHelper __OrchardCore_DisplayManagement_TagHelpers_InputIsDisabledTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// Output goes to the page buffer in exactly the order of these calls. Moving a
        /// WriteLiteral or Write call moves that markup in the HTML. The DefineSection calls only
        /// register their delegates; the layout decides when those run and where their output
        /// lands.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
            WriteLiteral("\r\n");
            // The name Buttons must match the section name the layout renders. A second
            // DefineSection with the same name on this page would throw. The button has type
            // button, so clicking it does not submit the form; only the input of type submit posts
            // it.
            DefineSection("Buttons", async() => {
                WriteLiteral("\r\n");
                WriteLiteral(@"
<button id=""testBtn"" type=""button"" class=""btn btn-warning"">تست ارتباط با سرویس</button>
<input class=""btn btn-success"" type=""submit"" value=""ذخیره"" />
");
            }
            );
            WriteLiteral("\r\n");
            WriteLiteral("\r\n");
            WriteLiteral("<fieldset>\r\n    <div class=\"mb-3\">");
#nullable restore
#line 26 "Views/Items/CreateQuoteInLanvelorTask.Fields.Edit.cshtml"
                 // New is the dynamic shape factory. This builds a shape of type
                 // Lanvelor_DivisionSettingsPart whose Model property is this page's view model.
                 // DisplayAsync then renders it through whatever template the display manager
                 // resolves for that shape type. Write emits the resulting HTML content without
                 // re-encoding it.
                 Write(await DisplayAsync(await New.Lanvelor_DivisionSettingsPart(Model: Model)));

#line default
#line hidden
#nullable disable
            WriteLiteral("</div>\r\n    <div class=\"mb-3\">");
#nullable restore
#line 27 "Views/Items/CreateQuoteInLanvelorTask.Fields.Edit.cshtml"
                 // Same pattern as the division settings shape. Because the same Model instance is
                 // passed, any fields this shape's template renders come from the same view model.
                 Write(await DisplayAsync(await New.Lanvelor_ApiSettingsPart(Model: Model)));

#line default
#line hidden
#nullable disable
            WriteLiteral("</div>\r\n</fieldset>\r\n\r\n<fieldset>\r\n    <div class=\"mb-3\">");
#nullable restore
#line 30 "Views/Items/CreateQuoteInLanvelorTask.Fields.Edit.cshtml"
                 // Placed in its own fieldset, so the period settings render visually separate
                 // from the division and API settings above.
                 Write(await DisplayAsync(await New.SettingPeriodPart(Model: Model)));

#line default
#line hidden
#nullable disable
            WriteLiteral("</div>\r\n</fieldset>\r\n\r\n");
            // The inputs in this block carry literal value and placeholder attributes. Their
            // contents come only from the markup and do not change with the model.
            WriteLiteral("<fieldset>\r\n    <legend>کوئری  ایجاد پیش فاکتور</legend>\r\n    <div class=\"mb-3\">\r\n        ");
            WriteLiteral("<label>GeneralCustomerCode</label>");
            WriteLiteral(@"
        <input type=""text"" class=""form-control"" value=""1372"" placeholder=""خيار 1"" />
        <input type=""text"" class=""form-control"" value=""نوع طرف حساب"" placeholder=""نوع طرف حساب "" />
        <label>گروه طرف حساب</label>
        <input type=""text"" class=""form-control"" value=""-3"" placeholder=""گروه طرف حساب"" />
        <label>روش محاسبه مبالغ </label>
        <input type=""text"" class=""form-control"" value=""11"" placeholder=""انتخاب  نوع روش محاسبه مبالغ "" />
        <label>بارگذاری کالا ها از انبار این شناسه قرار گیرد</label>
        <input type=""text"" class=""form-control"" value=""1"" placeholder=""بارگذاری کالا ها از انبار "" />
        <label>فروش یا پیش فاکتور فروش </label>
        <input type=""text"" class=""form-control"" value=""-1"" placeholder=""انتخاب ایجاد فروش یا پیش فاکتور فروش "" />
        <label>واحد پول ارزی </label>
        <input type=""text"" class=""form-control"" value=""0"" placeholder=""واحد پول ارزی را وارد کنید "" />
        <label>واحد محاسبهی نرخ تبدیل واحد پول ارزی</label>
        <input type=""text"" class=""form-control"" value=""0"" placeholder=""واحد محاسبه نرخ تبدیل واحد پول ارزی ر");
            // The previous literal ends partway through a placeholder attribute and this one
            // continues it. The two writes together form a single attribute value, so an edit to
            // either half must keep the quote and the text continuous.
            WriteLiteral(@"ا وارد کنید "" />
    </div>
    <div class=""mb-3"">
        <label>شماره سفارش فروش</label>
        ");
#nullable restore
#line 60 "Views/Items/CreateQuoteInLanvelorTask.Fields.Edit.cshtml"
   // TextBoxFor derives the input's name and id from the expression, giving SellOrderNumber. It
   // fills the value from ModelState when the form is redisplayed, otherwise from
   // Model.SellOrderNumber. The anonymous object adds attributes, and @class becomes class. On
   // post, the name lets model binding set the property back.
   Write(Html.TextBoxFor(m => m.SellOrderNumber, new { @class = "form-control", type = "text", placeholder = "Enter Number" }));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n    </div>\r\n    <div class=\"mb-3\">\r\n        ");
            WriteLiteral("<label>کوئری IV </label>");
            WriteLiteral(@"
        <input type=""text"" class=""form-control"" value=""1372"" placeholder=""خيار 1"" />
        <label>پیکربندی بارگذاری مشخصات کالا از انبارداری</label>
        <input type=""text"" class=""form-control"" value=""-1"" placeholder=""انتخاب  بارگذاری مشخصات کالا از انباردار"" />
        <label>شماره انبار منبع کسر از موجودی تازه</label>
        <input type=""text"" class=""form-control"" value=""0"" placeholder=""انتخاب  شماره انبار منبع کسر از موجودی تازه "" />
        <label>شماره انبار مقصد اضافاف به موجودی </label>
        <input type=""text"" class=""form-control"" value="""" placeholder=""انتخاب  شماره انبار مقصد"" />
        <label> موجودی توسط سرویس محاسبه گردد</label>
        <input type=""text"" class=""form-control"" value=""-1"" placeholder=""انتخاب  وضعیت محاسبه موجودی"" />
        <label>مجوز علی الحساب </label>
        <input type=""text"" class=""form-control"" value=""-1"" placeholder=""انتخاب  مجوز علی الحساب"" />
        <label> شماره روش توزیع هزینه های جانبی تراکنش</label>
        <input type=""text"" class=""form-control"" value=""0"" placeholder=""انتخاب  شماره روش توزیع هزینه های جانبی تراکنش"" />
        <label> شماره سازمان حسابدار</label>
        <input type=""text"" class=""form-control"" value=""9999"" placeholder=""انتخاب  شما");
            WriteLiteral(@"ره سازمان حسابدار"" />
        <label> شماره حساب  انبارساز</label>
        <input type=""text"" class=""form-control"" value=""155"" placeholder=""شماره حساب  انبارساز "" />
        <label> شماره حساب  فروشنده </label>
        <input type=""text"" class=""form-control"" value=""122"" placeholder=""شماره حساب  فروشنده"" />
        <label>تخفیف انتخاب گردد</label>
        <input type=""text"" class=""form-control"" value=""-1"" placeholder=""انتخاب  شماره تخفیف""/>
        <label>مبلغ های اختیاری </label>
        <input type=""text"" class=""form-control"" value=""7"" placeholder=""انتخاب  مبلغ های اختیاری"" />
    </div>
</fieldset>
");
            // Like Buttons, the Scripts section runs only when the layout renders it.
            DefineSection("Scripts", async() => {
                WriteLiteral("\r\n");
                WriteLiteral("    <script type=\"text/javascript\">\r\n        document.getElementById(\'testBtn\')");
                // getElementById returns the button only if the Buttons section is already in the
                // document when this script runs. Otherwise it returns null and addEventListener
                // throws. Inside testRest, a failed fetch or a reply that is not JSON makes the
                // awaited call throw, and the catch logs it to the console. alert turns the parsed
                // value into a string, so an object reply shows its default string form.
                WriteLiteral(@".addEventListener('click',testRest);
        async function testRest() {
        try {
            console.log(1)
            const response = await fetch(""/api/GetPrinter"");
            console.log(2)

            const respJson = await response.json();
            console.log(respJson);
          alert(respJson)
        } catch (error) {
          console.error(error);
        }
        }
    </script>
");
            }
            );
        }
        #pragma warning restore 1998
        /// <summary>
        /// Each property marked RazorInject is set from the request's services before ExecuteAsync
        /// runs. The default! initializers only silence nullable warnings and never serve as real
        /// values.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IOptions<Summary.Lanvelor.Settings.LanvelorSettings> _options { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; } = default!;
        /// <summary>
        /// Typed to the view model so that expressions such as m =&gt; m.SellOrderNumber compile
        /// against its properties. The view context is attached to it before rendering, which
        /// TextBoxFor needs to read ModelState and view data.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<Summary.Lanvelor.Workflows.Task.Quote.Create.CreateQuoteInLanvelorTaskViewModel> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
