/*
 * Five search kinds, numbered 0 to 4 in declaration order because none sets a value, so Id is 0
 * and Phone is 4.
 */
using Microsoft.Extensions.Localization;
using Summary.Lanvelor.Services;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;
using Microsoft.Extensions.DependencyInjection;

namespace Summary.Lanvelor.Workflows.Task.Identity.Details.GetBy
{
    public enum IdentitySearchKind
    {
        Id,
        Code,
        Mobile,
        NationalCode,
        Phone
    }
}
