/*
 * Editor form for the product-creation task. The credential fields that the display driver sets
 * come from BaseTaskViewModel. Only Subject and the two group fields are required; Code, the
 * prices and IsActive may be left empty.
 */
using System.ComponentModel.DataAnnotations;

namespace Summary.Lanvelor.Workflows.Task.Product.Create
{
    public class CreateProductInLanvelorTaskViewModel : BaseTaskViewModel
    {
        [Required]
        public string Subject { get; set; }

        public string Code { get; set; }

        public string BuyPrice { get; set; }

        public string SellPrice { get; set; }

        public string IsActive { get; set; }

        [Required]
        public string SideGroup { get; set; }

        [Required]
        public string MainGroup { get; set; }
        
    }
}
