/*
 * Editor driver for the identity-details lookup activity. EditActivity copies the activity's
 * DbName, Filter, SearchKind and Output into the view model for the editor, and UpdateActivity
 * copies the submitted values back onto the activity.
 */
using System.Threading.Tasks;
using OrchardCore.Workflows.Display;

namespace Summary.Lanvelor.Workflows.Task.Identity.Details.GetBy
{

    public class GetIdentityDetailsByInLanvelorTaskDisplay : ActivityDisplayDriver<GetIdentityDetailsByInLanvelorTask, GetIdentityDetailsByInLanvelorTaskViewModel>
    {
        protected override void EditActivity(GetIdentityDetailsByInLanvelorTask activity, GetIdentityDetailsByInLanvelorTaskViewModel model)
        {
            model.DbName = activity.DbName;
            model.Filter = activity.Filter;
            model.SearchKind = activity.SearchKind;
            model.Output = activity.Output;
        }

        /// <summary>
        /// Values are assigned as they stand and are not wrapped in a WorkflowExpression, unlike
        /// the existence task's driver.
        /// </summary>
        protected override void UpdateActivity(GetIdentityDetailsByInLanvelorTaskViewModel model, GetIdentityDetailsByInLanvelorTask activity)
        {
            activity.DbName = model.DbName;
            activity.Filter = model.Filter;
            activity.Output = model.Output;
            activity.SearchKind = model.SearchKind;
        }
    }
}
