using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using OrchardCore.Modules;
using OrchardCore.Workflows.Models;
using Xunit;

namespace Summary.Lanvelor.Tests
{
    /// <summary>
    /// The module as the host loads it, with a site of its own, for one user; errors logged are kept.
    /// </summary>
    public sealed class TestHost : ILoggerProvider
    {
        public TestHost(string user = ModuleHost.Administrator)
        {
            Host = new ModuleHost(typeof(Lanvelor).Assembly, Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), user, this);
        }

        public ModuleHost Host { get; }
        public ConcurrentQueue<string> Errors { get; } = new ConcurrentQueue<string>();

        // The settings the administrator saves: the replacement's user, and SQL Server where none listens.
        public static Dictionary<string, string> Settings(string apiAddress = "http://127.0.0.1:9") => new Dictionary<string, string>
        {
            ["ApiAddress"] = apiAddress, ["UserName"] = "shop", ["Password"] = "shop-pass", ["DbName"] = "Shop1405",
            ["ConnectionString"] = "Server=127.0.0.1,9;Database=summary.integration;User Id=sa;Password=x;Connect Timeout=2",
            ["AllowToRunCUProductEvent"] = "true", ["AllowToRunCUInvoiceEvent"] = "true", ["NumberOfEventsPerReuqest"] = "10",
            ["Organizations"] = "Shop1405", ["CurrentFiscalYear"] = "1405",
        };

        public async Task SaveSettingsAsync(Dictionary<string, string> settings)
        {
            var (_, state) = await Host.PostSettingsAsync("Lanvelor", settings);
            Assert.True(state.IsValid);
        }

        // Configures the activity through its editor, then runs it on the input; each outcome must
        // be one the activity declares, or the workflow has no branch to follow.
        public async Task<string> RunAsync(string name, Dictionary<string, string> values, WorkflowExecutionContext context)
        {
            var activity = Host.CreateActivity(name);
            Assert.True((await Host.ConfigureActivityAsync(activity, values)).IsValid);
            var outcomes = (await Host.ExecuteAsync(activity, context)).Outcomes;
            Assert.Subset(activity.GetPossibleOutcomes(context, new ActivityContext { Activity = activity }).Select(x => x.Name).ToHashSet(), outcomes.ToHashSet());
            return string.Join(",", outcomes);
        }

        public ILogger CreateLogger(string categoryName) => new Logger(this);

        public void Dispose()
        {
        }

        private class Logger : ILogger
        {
            private readonly TestHost _host;

            public Logger(TestHost host) => _host = host;

            public IDisposable BeginScope<TState>(TState state) => null;

            public bool IsEnabled(LogLevel logLevel) => logLevel >= LogLevel.Error;

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                if (IsEnabled(logLevel)) _host.Errors.Enqueue(formatter(state, exception));
            }
        }
    }

    /// <summary>
    /// The replacement of the accounting system's API, started on a loopback port with its data file.
    /// </summary>
    public sealed class AccountingApiFixture : IAsyncLifetime
    {
        private WebApplication _app;

        public string Address { get; private set; }

        // The records of the replacement's database.
        public AccountingApi.Database Database => _app.Services.GetRequiredService<Dictionary<string, AccountingApi.Database>>()["Shop1405"];

        public async Task InitializeAsync()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Address = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
            listener.Stop();
            _app = AccountingApi.Server.Build(new[] { "--urls", Address, "--data", Path.Combine(AppContext.BaseDirectory, "data.json") });
            await _app.StartAsync();
        }

        public async Task DisposeAsync() => await _app.DisposeAsync();
    }

    [CollectionDefinition("AccountingApi")]
    public class AccountingApiCollection : ICollectionFixture<AccountingApiFixture>
    {
    }
}
