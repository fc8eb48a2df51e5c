// Stand-in for OrchardCore's workflows: activities, their properties and outcomes, the display
// drivers that edit them, and the workflow manager that triggers events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json.Linq;
using OrchardCore.DisplayManagement.ModelBinding;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;

namespace OrchardCore.Workflows.Models
{
    // WorkflowExecutionContext
    public class WorkflowExecutionContext
    {
        public WorkflowExecutionContext(IDictionary<string, object> input = null)
        {
            Input = input ?? new Dictionary<string, object>();
        }

        public IDictionary<string, object> Input { get; }
        public IDictionary<string, object> Output { get; } = new Dictionary<string, object>();
    }

    // ActivityContext
    public class ActivityContext
    {
        public IActivity Activity { get; set; }
    }

    // WorkflowExpression
    public class WorkflowExpression<T>
    {
        public WorkflowExpression()
        {
        }

        public WorkflowExpression(string expression)
        {
            Expression = expression;
        }

        public string Expression { get; set; }
    }
}

namespace OrchardCore.Workflows.Abstractions.Models
{
    // Outcome
    public class Outcome
    {
        public Outcome(LocalizedString displayName)
        {
            Name = displayName.Name;
            DisplayName = displayName;
        }

        public string Name { get; }
        public LocalizedString DisplayName { get; }
    }

    // ActivityExecutionResult
    public class ActivityExecutionResult
    {
        public ActivityExecutionResult(IEnumerable<string> outcomes)
        {
            Outcomes = outcomes.ToList();
        }

        public IList<string> Outcomes { get; }
    }
}

namespace OrchardCore.Workflows.Activities
{
    // IActivity
    public interface IActivity
    {
        string Name { get; }
        LocalizedString DisplayText { get; }
        LocalizedString Category { get; }
        JObject Properties { get; set; }
        IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext);
        bool CanExecute(WorkflowExecutionContext workflowContext, ActivityContext activityContext);
        Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext);
        ActivityExecutionResult Resume(WorkflowExecutionContext workflowContext, ActivityContext activityContext);
    }

    /// <summary>
    /// An activity's settings live in one JSON object, each under the name of the property that
    /// reads or writes it, so a saved activity round-trips as JSON.
    /// </summary>
    public abstract class Activity : IActivity
    {
        public abstract string Name { get; }
        public abstract LocalizedString DisplayText { get; }
        public abstract LocalizedString Category { get; }
        public JObject Properties { get; set; } = new JObject();

        public abstract IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext);

        public virtual bool CanExecute(WorkflowExecutionContext workflowContext, ActivityContext activityContext) => true;

        public virtual Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
            => Task.FromResult(Outcomes(Array.Empty<string>()));

        public virtual ActivityExecutionResult Resume(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
            => Outcomes(Array.Empty<string>());

        protected T GetProperty<T>(Func<T> defaultValue = null, [CallerMemberName] string name = null)
        {
            var value = Properties[name];
            // A property stored as JSON null counts here as missing and gives the default, as an
            // absent one does; OrchardCore's Activity falls back to the default only when the
            // property is absent and converts any stored token, null included, with ToObject.
            return value == null || value.Type == JTokenType.Null
                ? (defaultValue != null ? defaultValue() : default)
                : value.ToObject<T>();
        }

        protected void SetProperty(object value, [CallerMemberName] string name = null)
        {
            Properties[name] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
        }

        protected IEnumerable<Outcome> Outcomes(params LocalizedString[] names) => names.Select(x => new Outcome(x)).ToList();

        protected ActivityExecutionResult Outcomes(params string[] names) => new ActivityExecutionResult(names);
    }

    // TaskActivity
    public abstract class TaskActivity : Activity
    {
    }

    // EventActivity
    public abstract class EventActivity : Activity
    {
    }
}

namespace OrchardCore.Workflows.Display
{
    /// <summary>
    /// The host's side of an activity's editor.
    /// </summary>
    public interface IActivityDisplayDriver
    {
        Type ActivityType { get; }
        object BuildEditor(IActivity activity);
        Task<bool> UpdateEditorAsync(IActivity activity, IUpdateModel updater);
    }

    // ActivityDisplayDriver, for an activity without an editor model
    public class ActivityDisplayDriver<TActivity> : IActivityDisplayDriver where TActivity : IActivity
    {
        public Type ActivityType => typeof(TActivity);

        public virtual object BuildEditor(IActivity activity) => null;

        public virtual Task<bool> UpdateEditorAsync(IActivity activity, IUpdateModel updater) => Task.FromResult(true);
    }

    /// <summary>
    /// Builds the editor model from the activity, and posts an editor model back: it is bound and
    /// validated, and only a valid model reaches UpdateActivity.
    /// </summary>
    public class ActivityDisplayDriver<TActivity, TEditViewModel> : ActivityDisplayDriver<TActivity>
        where TActivity : IActivity where TEditViewModel : class, new()
    {
        public string Prefix { get; set; } = "";

        protected virtual void EditActivity(TActivity activity, TEditViewModel model)
        {
        }

        protected virtual void UpdateActivity(TEditViewModel model, TActivity activity)
        {
        }

        public override object BuildEditor(IActivity activity)
        {
            var model = new TEditViewModel();
            EditActivity((TActivity)activity, model);
            return model;
        }

        public override async Task<bool> UpdateEditorAsync(IActivity activity, IUpdateModel updater)
        {
            var model = (TEditViewModel)BuildEditor(activity);
            if (!await updater.TryUpdateModelAsync(model, Prefix))
            {
                return false;
            }
            UpdateActivity(model, (TActivity)activity);
            return true;
        }
    }
}

namespace OrchardCore.Workflows.Helpers
{
    // Extensions
    public static class WorkflowHelperExtensions
    {
        /// <summary>
        /// Registers the activity, so the host finds it by its Name, and the driver that edits it.
        /// </summary>
        public static IServiceCollection AddActivity<TActivity, TDriver>(this IServiceCollection services)
            where TActivity : class, IActivity where TDriver : class, IActivityDisplayDriver
        {
            services.AddTransient<IActivity, TActivity>();
            services.AddScoped<IActivityDisplayDriver, TDriver>();
            return services;
        }

        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
            {
                list.Add(item);
            }
        }

        public static IHtmlContent GetTitleOrDefault(this IActivity activity, Func<LocalizedHtmlString> defaultTitle)
        {
            var title = activity.Properties.Value<string>("Title");
            return string.IsNullOrWhiteSpace(title) ? defaultTitle() : new HtmlString(title);
        }
    }
}

namespace OrchardCore.Workflows.Services
{
    // IWorkflowManager
    public interface IWorkflowManager
    {
        Task<ActivityExecutionResult> TriggerEventAsync(string name, IDictionary<string, object> input = null, string correlationId = null);
    }

    /// <summary>
    /// Runs the registered event activity of that name: CanExecute, then Resume. Each event that
    /// ran is kept in Triggered, with its input and outcome; null is returned when none ran.
    /// </summary>
    public class WorkflowManager : IWorkflowManager
    {
        private readonly IEnumerable<IActivity> _activities;
        private readonly TriggeredEvents _triggered;

        public WorkflowManager(IEnumerable<IActivity> activities, TriggeredEvents triggered)
        {
            _activities = activities;
            _triggered = triggered;
        }

        public Task<ActivityExecutionResult> TriggerEventAsync(string name, IDictionary<string, object> input = null, string correlationId = null)
        {
            // This stub runs the first registered event activity of that name directly, with no
            // workflow defined and the correlation id ignored; OrchardCore's manager starts or
            // resumes only the saved workflows that use the event, matching halted instances by
            // correlation id, and persists them.
            var activity = _activities.OfType<EventActivity>().FirstOrDefault(x => x.Name == name);
            var context = new WorkflowExecutionContext(input);
            var activityContext = new ActivityContext { Activity = activity };
            if (activity == null || !activity.CanExecute(context, activityContext))
            {
                return Task.FromResult<ActivityExecutionResult>(null);
            }
            var result = activity.Resume(context, activityContext);
            _triggered.Add((name, context.Input, result));
            return Task.FromResult(result);
        }
    }

    // TriggeredEvents
    public class TriggeredEvents : List<(string Name, IDictionary<string, object> Input, ActivityExecutionResult Result)>
    {
    }
}

namespace OrchardCore.Workflows.ViewModels
{
    // ActivityViewModel
    public class ActivityViewModel<TActivity> where TActivity : IActivity
    {
        public TActivity Activity { get; set; }
    }
}
