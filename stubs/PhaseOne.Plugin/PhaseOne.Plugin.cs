// Stand-in for the photo editor's plug-in interface (PhaseOne.Plugin), which the editor hands to the
// plug-ins it loads and which can't be had here. It holds only the types and members that ObtaZo and the
// example host call, so that the plug-in builds and the example host can drive it as the editor would.
using System;
using System.Collections.Generic;

namespace PhaseOne.Plugin
{
    public interface IEditingPlugin
    {
        IEnumerable<PluginAction> GetEditingActions(IDictionary<string, int> argInfo);
        IEnumerable<PluginAction> GetOpenWithActions(IDictionary<string, int> argInfo, OpenWithPluginRole argRole);
        PluginActionImageResult StartEditingTask(FileHandlingPluginTask argPluginTask, ReportProgress argProgress);
    }

    public interface IFileHandlingPlugin
    {
        IEnumerable<FileHandlingPluginTask> GetTasks(PluginAction argPluginAction, IEnumerable<string> argFiles);
    }

    public interface IActionSettings
    {
        IEnumerable<ElementsGroup> GetSettings(PluginAction argAction, IDictionary<string, object> argCurrentValues);
        bool UpdateSettings(PluginAction argAction, IDictionary<string, object> argCurrentValues, string argUpdatedKey, object argUpdatedValue);
        ValidationResult ValidateSettings(PluginAction argAction, IDictionary<string, object> argSettings);
    }

    public interface IVariantProcessing
    {
        IDictionary<string, object> GetProcessingSettingsForAction(PluginAction argAction);
        ProcessingSettingsVisibility GetProcessingSettingsVisibilityForAction(PluginAction argAction);
    }

    public delegate void ReportProgress(double progress);

    public enum OpenWithPluginRole { }

    public enum ProcessingSettingsVisibility { DoNotShowAll }

    public enum PluginTaskEnvironmentKey { OutputFileDirectory }

    public class PluginAction
    {
        public PluginAction(string name, string id)
        {
            Name = name;
        }

        public string Name { get; }
        public object Image { get; set; }
    }

    public class FileHandlingPluginTask
    {
        public FileHandlingPluginTask(Guid id, PluginAction action, IEnumerable<string> files)
        {
            Files = files;
        }

        public IEnumerable<string> Files { get; }
        public IDictionary<PluginTaskEnvironmentKey, string> Environment { get; } = new Dictionary<PluginTaskEnvironmentKey, string>();
        public IDictionary<string, object> Settings { get; } = new Dictionary<string, object>();
    }

    public class PluginActionImageResult
    {
        public PluginActionImageResult(IEnumerable<string> files)
        {
            Files = files;
        }

        public IEnumerable<string> Files { get; }
    }

    public class ElementsGroup
    {
        public ElementsGroup(string id, string label, Element[] elements)
        {
            Label = label;
            Elements = elements;
        }

        public string Label { get; }
        public Element[] Elements { get; }
    }

    public abstract class Element
    {
        protected Element(string id, string label)
        {
            Id = id;
            Label = label;
        }

        public string Id { get; }
        public string Label { get; }
    }

    public class ListItem : Element
    {
        public ListItem(string id, string label, IEnumerable<ListEntry> entries) : base(id, label)
        {
            Entries = entries;
        }

        public IEnumerable<ListEntry> Entries { get; }
        public ListOption Value { get; set; }
    }

    // A list's setting holds the chosen option; its text is the option's id.
    public abstract class ListEntry : Element
    {
        protected ListEntry(string id, string label) : base(id, label) { }

        public override string ToString() => Id;
    }

    public class ListOption : ListEntry
    {
        public ListOption(string id, string label) : base(id, label) { }
    }

    public class TextItem : Element
    {
        public TextItem(string id, string label) : base(id, label) { }

        public string Value { get; set; }
    }

    public class ValidationResult { }

    public static class ProcessSettings
    {
        public enum COProcessFileFormat { Tiff16Bit }
        public enum COProcessMetadataIncludeKeywords { NoKeywords }
        public enum COProcessScaleMethod { NoScaling }
    }

    public class PluginException : Exception
    {
        public PluginException(string message) : base(message) { }
    }
}
