/*
 * Editor model for the identity lookup task: DbName is optional, while SearchKind, Filter and
 * Output are required.
 */
using System.ComponentModel.DataAnnotations;

namespace Summary.Lanvelor.Workflows.Task.Identity.Details.GetBy
{
    public class GetIdentityDetailsByInLanvelorTaskViewModel
    {
        public string? DbName { get; set; }

        [Required]
        public IdentitySearchKind SearchKind { get; set; }

        [Required]
        public string Filter { get; set; }

        [Required]
        public string Output { get; set; }
    }
}
