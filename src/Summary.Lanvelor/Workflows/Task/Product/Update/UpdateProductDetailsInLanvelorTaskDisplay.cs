/*
 * Editor form for the product-update activity, plus the driver that maps it to and from the
 * activity. The view model holds each product field as entered text next to a bool Editable flag,
 * and inherits DbName, UserName and Password from BaseTaskViewModel. EditActivity copies each
 * expression's raw text and each flag into the model. UpdateActivity wraps every posted string in
 * a new WorkflowExpression<string> and copies the flags directly.
 */
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Modules;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;
using Summary.Lanvelor.Services;

namespace Summary.Lanvelor.Workflows.Task.Product.Update
{
    public class UpdateProductDetailsInLanvelorTaskViewModel : BaseTaskViewModel
    {
        /// <summary>
        /// Model validation rejects the form when Filter is empty; all the product field values are
        /// optional.
        /// </summary>
        [Required]
        public string Filter { get; set; }

        //properties
        #region
        public string Subject { get; set; }
        /// <summary>
        /// Each Editable flag sits beside its value so the form can offer both together.
        /// </summary>
        public bool SubjectEditable { get; set; }

        public string LastBuyPrice { get; set; }
        public bool LastBuyPriceEditable { get; set; }

        public string BuyPrice { get; set; }
        public bool BuyPriceEditable { get; set; }

        public string SellPrice { get; set; }
        public bool SellPriceEditable { get; set; }

        public string IsActive { get; set; }
        public bool IsActiveEditable { get; set; }

        public string MainGroup { get; set; }
        public bool MainGroupEditable { get; set; }

        public string SideGroup { get; set; }
        public bool SideGroupEditable { get; set; }
        #endregion

    }
    public class UpdateProductDetailsInLanvelorTaskDisplay : ActivityDisplayDriver<UpdateProductDetailsInLanvelorTask, UpdateProductDetailsInLanvelorTaskViewModel>
    {
        /// <summary>
        /// Expression text is shown unevaluated, so the editor round-trips templates without
        /// running them.
        /// </summary>
        protected override void EditActivity(UpdateProductDetailsInLanvelorTask activity, UpdateProductDetailsInLanvelorTaskViewModel model)
        {
            model.DbName = activity.DbName.Expression;
            model.UserName = activity.UserName.Expression;
            model.Password = activity.Password.Expression;
            // Filter is an expression on this activity, so its text is read from .Expression like
            // the credentials.
            model.Filter = activity.Filter.Expression;

            //properties
            #region
            model.Subject = activity.Subject.Expression;
            model.SubjectEditable = activity.SubjectEditable;

            model.LastBuyPrice = activity.LastBuyPrice.Expression;
            model.LastBuyPriceEditable = activity.LastBuyPriceEditable;

            model.BuyPrice = activity.BuyPrice.Expression;
            model.BuyPriceEditable = activity.BuyPriceEditable;

            model.SellPrice = activity.SellPrice.Expression;
            model.SellPriceEditable = activity.SellPriceEditable;

            model.IsActive = activity.IsActive.Expression;
            model.IsActiveEditable = activity.IsActiveEditable;

            model.MainGroup = activity.MainGroup.Expression;
            model.MainGroupEditable = activity.MainGroupEditable;

            model.SideGroup = activity.SideGroup.Expression;
            model.SideGroupEditable = activity.SideGroupEditable;
            #endregion
        }
        /// <summary>
        /// Every expression is rebuilt from the posted text on each save, so a field left blank
        /// replaces whatever was stored before.
        /// </summary>
        protected override void UpdateActivity(UpdateProductDetailsInLanvelorTaskViewModel model, UpdateProductDetailsInLanvelorTask activity)
        {
            activity.DbName = new WorkflowExpression<string>(model.DbName);
            activity.UserName = new WorkflowExpression<string>(model.UserName);
            activity.Password = new WorkflowExpression<string>(model.Password);
            activity.Filter = new WorkflowExpression<string>(model.Filter);

            //properties
            #region
            activity.Subject = new WorkflowExpression<string>(model.Subject);
            activity.SubjectEditable = model.SubjectEditable;

            activity.LastBuyPrice = new WorkflowExpression<string>(model.LastBuyPrice);
            activity.LastBuyPriceEditable = model.LastBuyPriceEditable;

            activity.BuyPrice = new WorkflowExpression<string>(model.BuyPrice);
            activity.BuyPriceEditable = model.BuyPriceEditable;

            activity.SellPrice = new WorkflowExpression<string>(model.SellPrice);
            activity.SellPriceEditable = model.SellPriceEditable;

            activity.IsActive = new WorkflowExpression<string>(model.IsActive);
            activity.IsActiveEditable = model.IsActiveEditable;

            activity.MainGroup = new WorkflowExpression<string>(model.MainGroup);
            activity.MainGroupEditable = model.MainGroupEditable;

            activity.SideGroup = new WorkflowExpression<string>(model.SideGroup);
            activity.SideGroupEditable = model.SideGroupEditable;
            #endregion
        }
    }
}
