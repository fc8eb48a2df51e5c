// The start: OrchardCore's part, done through the stand-in's ModuleHost, and no more. It loads the
// module's features and runs its jobs: the admin menu, the settings page, a workflow of its
// activities, its events and its background tasks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OrchardCore.Modules;
using OrchardCore.Navigation;
using OrchardCore.Workflows.Models;

namespace Summary.Lanvelor.Example
{
    // Program
    public static class Program
    {
        /// <summary>
        /// Exit codes used below: 0 when the command ran, 1 when it was refused or failed, 2 when
        /// the arguments match no command form.
        /// </summary>
        private const string Usage = "usage: Example [--site FILE] [--user NAME] menu | settings [FILE] | view NAME | workflow FILE | trigger NAME KEY=VALUE... | sync";

        public static async Task<int> Main(string[] args)
        {
            // This is a mutable copy, because Option removes each option together with its value.
            // After both calls the first remaining word is the command, so "--user bob menu" and
            // "menu --user bob" both run menu.
            var rest = args.ToList();
            var site = Option(rest, "--site") ?? Path.Combine("App_Data", "site.json");
            var user = Option(rest, "--user") ?? ModuleHost.Administrator;
            using var host = new ModuleHost(typeof(Lanvelor).Assembly, site, user);
            try
            {
                switch (rest.FirstOrDefault())
                {
                    case "menu":
                        Print(await host.BuildMenuAsync("admin"), "");
                        return 0;
                    // The when guards send wrong argument counts to the usage line. For example,
                    // "settings a b" has three words and returns 2.
                    case "settings" when rest.Count <= 2:
                        return await Settings(host, user, rest.ElementAtOrDefault(1));
                    case "view" when rest.Count == 2:
                        return await View(host, rest[1]);
                    case "workflow" when rest.Count == 2:
                        return await Workflow(host, rest[1]);
                    case "trigger" when rest.Count >= 2:
                        // Each pair splits at its first '=' only, so "a=b=c" gives key a with
                        // value "b=c", and "flag" gives flag with null. A repeated key makes
                        // ToDictionary throw ArgumentException, which the catch below turns into
                        // exit code 1.
                        var input = rest.Skip(2).Select(x => x.Split('=', 2)).ToDictionary(x => x[0], x => (object)x.ElementAtOrDefault(1));
                        var result = await host.TriggerEventAsync(rest[1], input);
                        // A null result is how the host reports that the event did not run.
                        Console.WriteLine(result == null ? $"{rest[1]}: did not run" : $"{rest[1]}: ran, outcome {string.Join(", ", result.Outcomes)}");
                        return 0;
                    case "sync":
                        var events = await host.RunBackgroundTasksAsync();
                        foreach (var (name, eventInput, outcome) in events)
                        {
                            Console.WriteLine($"{name}: {JsonConvert.SerializeObject(eventInput)} -> {string.Join(", ", outcome.Outcomes)}");
                        }
                        Console.WriteLine($"{events.Count} event(s) triggered");
                        return 0;
                    default:
                        Console.Error.WriteLine(Usage);
                        return 2;
                }
            }
            catch (ArgumentException e)
            {
                // An activity that no feature registers
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }

        // Option
        private static string Option(List<string> args, string name)
        {
            // Only the first occurrence is taken, so a repeat stays in args. When the name is the
            // last word it has no value: null is returned and the name stays behind, where it then
            // reads as the command or as an argument.
            var index = args.IndexOf(name);
            if (index < 0 || index + 1 >= args.Count)
            {
                return null;
            }
            var value = args[index + 1];
            // Removing both words keeps them out of the command and out of its argument count.
            args.RemoveRange(index, 2);
            return value;
        }

        // Print
        private static void Print(IEnumerable<MenuItem> items, string indent)
        {
            foreach (var item in items)
            {
                // Route values and permissions are shown only when present, so a plain heading
                // prints as its text alone.
                var route = item.RouteValues.Count == 0 ? "" : " " + JsonConvert.SerializeObject(item.RouteValues);
                var permissions = item.Permissions.Count == 0 ? "" : " permission: " + string.Join(", ", item.Permissions.Select(x => x.Name));
                Console.WriteLine($"{indent}{item.Text.Value}{route}{permissions}{(item.LocalNav ? " (local nav)" : "")}");
                // This recurses with two more spaces per level, so children print indented under
                // their parent.
                Print(item.Items, indent + "  ");
            }
        }

        // Errors
        private static IEnumerable<string> Errors(ModelStateDictionary state)
        {
            // This flattens every field's errors into "field: message" lines; a valid state gives
            // none.
            return state.SelectMany(x => x.Value.Errors.Select(e => $"{x.Key}: {e.ErrorMessage}"));
        }

        // Settings
        private static async Task<int> Settings(ModuleHost host, string user, string file)
        {
            var shape = await host.OpenSettingsAsync("Lanvelor");
            if (shape == null)
            {
                Console.Error.WriteLine($"{user} gets no Lanvelor settings editor.");
                return 1;
            }
            if (file == null)
            {
                // With no file, the current editor is only rendered; nothing is posted or saved.
                Console.WriteLine((await host.RenderShapeAsync(shape.ShapeType, shape.Model)).Trim());
                return 0;
            }
            // Only top-level properties become form fields, each as text. A JSON string gives its
            // content without quotes, and true gives "True".
            var form = JObject.Parse(File.ReadAllText(file)).Properties().ToDictionary(x => x.Name, x => x.Value.ToString());
            var (editor, state) = await host.PostSettingsAsync("Lanvelor", form);
            if (!state.IsValid)
            {
                foreach (var error in Errors(state))
                {
                    Console.Error.WriteLine(error);
                }
                Console.Error.WriteLine("Not saved.");
                return 1;
            }
            Console.WriteLine("Saved:");
            Console.WriteLine(JsonConvert.SerializeObject(editor.Model, Formatting.Indented));
            return 0;
        }

        // View
        private static async Task<int> View(ModuleHost host, string name)
        {
            // CreateActivity runs before any rendering, so an unknown name raises the
            // ArgumentException caught in Main.
            foreach (var (kind, html) in await host.RenderActivityAsync(host.CreateActivity(name)))
            {
                Console.WriteLine($"--- {name} {kind} ---");
                Console.WriteLine(html.Trim());
            }
            return 0;
        }

        // Workflow
        private static async Task<int> Workflow(ModuleHost host, string file)
        {
            var workflow = JObject.Parse(File.ReadAllText(file));
            // One context serves every step, so each step sees the same Input, which is printed
            // after the last step.
            var context = new WorkflowExecutionContext(workflow["Input"]?.ToObject<Dictionary<string, object>>());
            foreach (var step in workflow["Activities"])
            {
                var activity = host.CreateActivity((string)step["Name"]);
                // A step without Values is configured from an empty form.
                var form = ((JObject)step["Values"] ?? new JObject()).Properties().ToDictionary(x => x.Name, x => x.Value.ToString());
                var state = await host.ConfigureActivityAsync(activity, form);
                // The run stops at the first refused step with exit code 1, and the steps before
                // it have already executed.
                if (!state.IsValid)
                {
                    Console.Error.WriteLine($"{activity.Name} refused: {string.Join(" ", Errors(state))}");
                    return 1;
                }
                var result = await host.ExecuteAsync(activity, context);
                Console.WriteLine($"{activity.Name}: {string.Join(", ", result.Outcomes)}");
            }
            Console.WriteLine(JsonConvert.SerializeObject(context.Input, Formatting.Indented));
            return 0;
        }
    }
}
