/*
 * Editor model for the create-identity task, holding the expression text for each field;
 * credential fields such as UserName come from BaseTaskViewModel. Name, Mobile, Type and Output
 * carry [Required], so model validation flags them when they are empty, while every other field
 * may be left null.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Summary.Lanvelor.Workflows.Task.Identity.Create
{
    public class CreateNewIdentityInLanvelorTaskViewModel : BaseTaskViewModel
    {
        public string? Id { get; set; }

        public string? Code { get; set; }

        [Required]
        public string Name { get; set; }

        public string? IsPurchaser { get; set; }
        public string? IsSeller { get; set; }
        public string? IsBlackList { get; set; }
        public string? BedSarfasl { get; set; }
        public string? NationalId { get; set; }
        public string? EconomicId { get; set; }
        public string? Credit { get; set; }
        public string? Tel { get; set; }

        [Required]
        public string Mobile { get; set; }
        public string? Fax { get; set; }
        public string? City { get; set; }
        public string? Ostan { get; set; }
        public string? Mantagheh { get; set; }
        public string? Email { get; set; }
        public string? ZipCode { get; set; }
        public string? Address { get; set; }
        /// <summary>
        /// Type may hold one of the Persian labels or a numeric code, because ExecuteAsync maps the
        /// labels to codes.
        /// </summary>
        [Required]
        public string Type { get; set; }

        [Required]
        public string Output { get; set; }
    }
}
