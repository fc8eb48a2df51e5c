/*
 * Existence-task editor fields; Filter and Output are required, and the credentials come from
 * BaseTaskViewModel.
 */
using System.ComponentModel.DataAnnotations;

namespace Summary.Lanvelor.Workflows.Task.Identity.Exist
{
    public class IdentityExistInLanvelorTaskViewModel : BaseTaskViewModel
    {
        [Required]
        public string Filter { get; set; }

        [Required]
        public string Output { get; set; }
    }
}
