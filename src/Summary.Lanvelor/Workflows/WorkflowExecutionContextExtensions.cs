using OrchardCore.Workflows.Models;

// WorkflowExecutionContextExtensions
namespace Summary.Lanvelor.Workflows
{
    // WorkflowExecutionContextExtensions
    public static class WorkflowExecutionContextExtensions
    {
        /// <summary>
        /// A task's setting may name a workflow input rather than hold the literal: the input's
        /// value under that key, as text, when the input holds the key; else the key itself. A
        /// null or empty key comes back as it is.
        /// </summary>
        public static string GetInputOrDefault(this WorkflowExecutionContext workflowContext, string key)
        {
            if (string.IsNullOrEmpty(key) || !workflowContext.Input.TryGetValue(key, out var value))
            {
                return key;
            }
            return value is System.IFormattable formattable
                ? formattable.ToString(null, System.Globalization.CultureInfo.InvariantCulture)
                : value?.ToString();
        }
    }
}
