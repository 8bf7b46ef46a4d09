// Stand-in for Mono.Android's manifest attributes (Android.App): kept as plain values.
using System;
using Android.Content.PM;

namespace Android.App
{
    /// <summary>
    /// Xamarin.Android's build writes these attributes into AndroidManifest.xml. In this stub they
    /// only hold their values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public LaunchMode LaunchMode { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string[] DataSchemes { get; set; }
        public string[] DataHosts { get; set; }
        public bool AutoVerify { get; set; }
    }
}
