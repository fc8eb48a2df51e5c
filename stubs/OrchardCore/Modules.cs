// A plain stand-in for OrchardCore, the host that loads this module: no package registry here
// serves OrchardCore, so this project holds only the types and members that the module calls,
// written from those callers. ModuleHost (Host/ModuleHost.cs) does OrchardCore's part at run time.
using System;
using Microsoft.Extensions.DependencyInjection;

namespace OrchardCore.Modules
{
    // StartupBase
    public abstract class StartupBase
    {
        // ConfigureServices
        public virtual void ConfigureServices(IServiceCollection services)
        {
        }
    }

    /// <summary>
    /// On a Startup, names the feature it belongs to; on the assembly, declares a feature of the
    /// module's manifest.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public class FeatureAttribute : Attribute
    {
        public FeatureAttribute()
        {
        }

        public FeatureAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string[] Dependencies { get; set; } = Array.Empty<string>();
    }

    // ModuleAttribute
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ModuleAttribute : Attribute
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string Author { get; set; }
        public string Version { get; set; }
    }
}

namespace OrchardCore.BackgroundTasks
{
    using System.Threading;
    using System.Threading.Tasks;

    // IBackgroundTask
    public interface IBackgroundTask
    {
        Task DoWorkAsync(IServiceProvider serviceProvider, CancellationToken cancellationToken);
    }

    // BackgroundTaskAttribute
    [AttributeUsage(AttributeTargets.Class)]
    public class BackgroundTaskAttribute : Attribute
    {
        public string Schedule { get; set; }
    }
}

namespace OrchardCore.Data
{
    using System.Data.Common;
    using Microsoft.Data.SqlClient;

    // IDbConnectionAccessor
    public interface IDbConnectionAccessor
    {
        DbConnection CreateConnection();
    }

    /// <summary>
    /// The site's accessor: a SQL Server connection whose connection string the caller sets.
    /// </summary>
    public class SqlConnectionAccessor : IDbConnectionAccessor
    {
        public DbConnection CreateConnection() => new SqlConnection();
    }
}
