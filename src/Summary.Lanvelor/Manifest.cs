using OrchardCore.Modules;
using Summary.Lanvelor;

// Module
[assembly: Module(
    Name = Lanvelor.Localize.SubjectOfLanvelor,
    Description = Lanvelor.Localize.DescriptionOfLanvelor,
    Category = Lanvelor.Public.Category
)]

// Lanvelor
[assembly: Feature(
    Id = Lanvelor.Features.Lanvelor,
    Name = Lanvelor.Localize.SubjectOfLanvelor,
    Description = Lanvelor.Localize.DescriptionOfLanvelor,
    Category = Lanvelor.Public.Category
)]

// CreateNewIdentity
[assembly: Feature(
    Id = Lanvelor.Features.CreateNewIdentity,
    Name = Lanvelor.Localize.SubjectOfCreateNewIdentity,
    Description = Lanvelor.Localize.DescriptionOfCreateNewIdentity,
    Category = Lanvelor.Public.Category,
    Dependencies = new[] { Lanvelor.Features.Lanvelor }
)]

// GetIdentityDetailsBy
[assembly: Feature(
    Id = Lanvelor.Features.GetIdentityDetailsBy,
    Name = Lanvelor.Localize.SubjectOfGetIdentityDetailsBy,
    Description = Lanvelor.Localize.DescriptionOfGetIdentityDetailsBy,
    Category = Lanvelor.Public.Category,
    Dependencies = new[] { Lanvelor.Features.Lanvelor }
)]

// IdentityExist
[assembly: Feature(
    Id = Lanvelor.Features.IdentityExist,
    Name = Lanvelor.Localize.SubjectOfIdentityExist,
    Description = Lanvelor.Localize.DescriptionOfIdentityExist,
    Category = Lanvelor.Public.Category,
    Dependencies = new[] { Lanvelor.Features.Lanvelor }
)]

// CreateNewInvoice
[assembly: Feature(
    Id = Lanvelor.Features.CreateNewInvoice,
    Name = Lanvelor.Localize.SubjectOfCreateNewInvoice,
    Description = Lanvelor.Localize.DescriptionOfCreateNewInvoice,
    Category = Lanvelor.Public.Category,
    Dependencies = new[] { Lanvelor.Features.Lanvelor }
)]

// CreateProduct
[assembly: Feature(
    Id = Lanvelor.Features.CreateProduct,
    Name = Lanvelor.Localize.SubjectOfCreateProduct,
    Description = Lanvelor.Localize.DescriptionOfCreateProduct,
    Category = Lanvelor.Public.Category,
    Dependencies = new[] { Lanvelor.Features.Lanvelor }
)]

// ProductExist
[assembly: Feature(
    Id = Lanvelor.Features.ProductExist,
    Name = Lanvelor.Localize.SubjectOfProductExist,
    Description = Lanvelor.Localize.DescriptionOfProductExist,
    Category = Lanvelor.Public.Category,
    Dependencies = new[] { Lanvelor.Features.Lanvelor }
)]

// GetProductDetails
[assembly: Feature(
    Id = Lanvelor.Features.GetProductDetails,
    Name = Lanvelor.Localize.SubjectOfGetProductDetails,
    Description = Lanvelor.Localize.DescriptionOfGetProductDetails,
    Category = Lanvelor.Public.Category,
    Dependencies = new[] { Lanvelor.Features.Lanvelor }
)]

// UpdateProduct
[assembly: Feature(
    Id = Lanvelor.Features.UpdateProduct,
    Name = Lanvelor.Localize.SubjectOfUpdateProduct,
    Description = Lanvelor.Localize.DescriptionOfUpdateProduct,
    Category = Lanvelor.Public.Category,
    Dependencies = new[] { Lanvelor.Features.Lanvelor }
)]

// CreateQuote
[assembly: Feature(
    Id = Lanvelor.Features.CreateQuote,
    Name = Lanvelor.Localize.SubjectOfCreateQuote,
    Description = Lanvelor.Localize.DescriptionOfCreateQuote,
    Category = Lanvelor.Public.Category,
    Dependencies = new[] { Lanvelor.Features.Lanvelor }
)]

// CUProductEvent
[assembly: Feature(
    Id = Lanvelor.Features.CUProductEvent,
    Name = Lanvelor.Localize.SubjectOfCUProductEvent,
    Description = Lanvelor.Localize.DescriptionOfCUProductEvent,
    Category = Lanvelor.Public.Category,
    Dependencies = new[] { Lanvelor.Features.Lanvelor }
)]

// CUInvoiceEvent
[assembly: Feature(
    Id = Lanvelor.Features.CUInvoiceEvent,
    Name = Lanvelor.Localize.SubjectOfCUInvoiceEvent,
    Description = Lanvelor.Localize.DescriptionOfCUInvoiceEvent,
    Category = Lanvelor.Public.Category,
    Dependencies = new[] { Lanvelor.Features.Lanvelor }
)]
