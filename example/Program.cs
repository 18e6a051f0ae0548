// Example host: does the photo editor's part, and no more, to load the plug-in and run one editing task.
// Usage: ExampleHost.exe OUTPUT_FOLDER PHOTO... [SETTING_ID=VALUE...]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PhaseOne.Plugin;

namespace Quarevel.ExportPlugin.Example
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("Usage: ExampleHost.exe OUTPUT_FOLDER PHOTO... [SETTING_ID=VALUE...]");
                return 2;
            }
            string outputFolder = args[0];
            var photos = args.Skip(1).Where(a => !a.Contains("=")).ToList();
            var choices = args.Skip(1).Where(a => a.Contains("=")).Select(a => a.Split(new[] { '=' }, 2)).ToDictionary(a => a[0], a => a[1]);

            var plugin = new ObtaZo();
            var selection = photos.GroupBy(Path.GetExtension).ToDictionary(g => g.Key, g => g.Count());
            PluginAction action = plugin.GetEditingActions(selection).First();
            Console.WriteLine("Action: " + plugin.GetOpenWithActions(selection, default(OpenWithPluginRole)).First().Name);

            // The settings panel, then the user's choices
            var values = new Dictionary<string, object>();
            foreach (ElementsGroup group in plugin.GetSettings(action, values))
            {
                Console.WriteLine(group.Label);
                foreach (Element element in group.Elements)
                {
                    var list = element as ListItem;
                    values[element.Id] = list != null ? (object)list.Value : ((TextItem)element).Value;
                    Console.WriteLine("  {0} [{1}]: {2}", element.Label, element.Id, list != null ? list.Value.Label : values[element.Id]);
                    string choice;
                    if (choices.TryGetValue(element.Id, out choice))
                    {
                        values[element.Id] = list != null ? (object)list.Entries.First(e => e.Id == choice) : choice;
                        plugin.UpdateSettings(action, values, element.Id, values[element.Id]);
                    }
                }
            }
            plugin.ValidateSettings(action, values);

            foreach (var setting in plugin.GetProcessingSettingsForAction(action))
            {
                Console.WriteLine("Processing {0}: {1}", setting.Key, setting.Value);
            }
            Console.WriteLine("Processing settings shown: " + plugin.GetProcessingSettingsVisibilityForAction(action));

            // The editor's export of the photos
            Directory.CreateDirectory(outputFolder);
            var exported = new List<string>();
            foreach (string photo in photos)
            {
                exported.Add(Path.Combine(outputFolder, Path.GetFileName(photo)));
                File.Copy(photo, exported.Last(), true);
            }

            try
            {
                foreach (FileHandlingPluginTask task in plugin.GetTasks(action, exported))
                {
                    task.Environment[PluginTaskEnvironmentKey.OutputFileDirectory] = outputFolder;
                    foreach (var value in values)
                    {
                        task.Settings[value.Key] = value.Value;
                    }
                    foreach (string file in plugin.StartEditingTask(task, null).Files)
                    {
                        Console.WriteLine("Result: " + file);
                    }
                }
            }
            catch (PluginException ex)
            {
                Console.WriteLine("Quarevel Pro: " + ex.Message);
                return 1;
            }
            return 0;
        }
    }
}
