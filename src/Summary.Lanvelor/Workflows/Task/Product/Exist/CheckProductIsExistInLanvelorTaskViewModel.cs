/*
 * Editor form for the existence check; it adds a required Search field to the inherited credential
 * fields.
 */
using System.ComponentModel.DataAnnotations;

namespace Summary.Lanvelor.Workflows.Task.Product.Exist
{
    public class CheckProductIsExistInLanvelorTaskViewModel : BaseTaskViewModel
    {
        [Required]
        public string Search { get; set; }
    }
}
