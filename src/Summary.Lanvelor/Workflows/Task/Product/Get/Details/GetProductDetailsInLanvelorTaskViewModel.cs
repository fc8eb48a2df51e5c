/*
 * Editor form for the details lookup; both the filter and the output key prefix must be filled in.
 */
using System.ComponentModel.DataAnnotations;

namespace Summary.Lanvelor.Workflows.Task.Product.Get.Details
{
    public class GetProductDetailsInLanvelorTaskViewModel : BaseTaskViewModel
    {
        [Required]
        public string Filter { get; set; }

        [Required]
        public string Output { get; set; }
    }
}
