/*
 * Polls every minute for products changed since the last sync, and starts the
 * LanvelorCUProductEvent workflows once for each of them. IProductService.SyncAndGetUpdatedAsync
 * supplies the changed products. Each product's fields go into the workflow input under
 * "Lanvelor.Product.*" keys.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.BackgroundTasks;
using Summary.Lanvelor.Services;
using Summary.Lanvelor.Workflows.Event.Invoice.CU;
using Summary.Lanvelor.Workflows.Event.Product.CU;
using OrchardCore.Mvc.Utilities;
using OrchardCore.Workflows.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace Summary.Lanvelor.Timer
{


    /// <summary>
    /// The five-field cron schedule runs this every minute, the scheduler's own tick.
    /// </summary>
    [BackgroundTask(Schedule = "* * * * *")]
    public class CUProductTimerBackground : IBackgroundTask
    {
        /// <summary>
        /// Resolves its services from the provider passed in each run, not from a constructor, so
        /// each run gets them from that provider.
        /// </summary>
        public async Task DoWorkAsync(IServiceProvider serviceProvider, CancellationToken cancellationToken)
        {
            var iproduct = serviceProvider.GetRequiredService<IProductService>();

            var products = await iproduct.SyncAndGetUpdatedAsync();

            // Returns before resolving the workflow manager when nothing changed.
            if (!products.Any())
                return;

            var iworkflow = serviceProvider.GetRequiredService<IWorkflowManager>();

            // Each price also goes out divided by ten under a ".Toman" key; a SellPrice of 125000
            // gives 12500.
            foreach (var product in products)
            {
                // Trigger event to execute the workflows.
                await iworkflow.TriggerEventAsync(nameof(LanvelorCUProductEvent), input: new Dictionary<String, Object>
                {
                    { "Lanvelor.Product.Id", product.Id },
                    { "Lanvelor.Product.Code",  product.Code },
                    { "Lanvelor.Product.Subject",  product.Subject },
                    { "Lanvelor.Product.Exist",  product.Exist },
                    { "Lanvelor.Product.BuyPrice", product.BuyPrice },
                    { "Lanvelor.Product.BuyPrice.Toman", product.BuyPrice / 10 },
                    { "Lanvelor.Product.EndBuyPrice", product.EndBuyPrice },
                    { "Lanvelor.Product.EndBuyPrice.Toman", product.EndBuyPrice /10 },
                    { "Lanvelor.Product.SellPrice", product.SellPrice },
                    { "Lanvelor.Product.SellPrice.Toman", product.SellPrice / 10 },
                    { "Lanvelor.Product.Other", product.Other },
                    { "Lanvelor.Product.Model", product.Model },
                    { "Lanvelor.Product.Organization", product.Organization },
                    { "Lanvelor.Product.LastModify", product.LastModify },
                    { "Lanvelor.Product.SellPrice6", product.SellPrice6 },
                    { "Lanvelor.Product.SellPrice6.Toman", product.SellPrice6 / 10 },

                });
            }
        }
    }
}
