// Stand-in for Android.Content, Android.Content.PM and Android.Content.Res (Mono.Android): the
// context, intents, permissions, and resources and assets read from the app's own files through
// the stand-in Device. Only what the app's files call; not Android itself.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content.Res;
using StandIn;

namespace Android.Content
{
    public class Context
    {
        public Resources Resources { get; } = new Resources();
        public AssetManager Assets { get; } = new AssetManager();
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        internal const string ActionChooser = "android.intent.action.CHOOSER";

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        internal Type Component;
        internal string Action, MimeType;
        internal Intent Target;

        public Intent() { }
        public Intent(Context packageContext, Type type) { Component = type; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }

        public Android.Net.Uri Data { get; set; }

        public Intent PutExtra(string name, int value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public int GetIntExtra(string name, int defaultValue) => extras.TryGetValue(name, out var v) && v is int i ? i : defaultValue;
        public string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v as string : null;
        public Intent SetType(string type) { MimeType = type; return this; }
        public Intent SetAction(string action) { Action = action; return this; }

        /// <summary>
        /// The title is ignored in this stub, unlike Android, which shows it above the list of apps
        /// to choose from.
        /// </summary>
        public static Intent CreateChooser(Intent target, string title) => new Intent { Action = ActionChooser, Target = target };
    }
}

namespace Android.Content.PM
{
    public enum Permission { Granted = 0, Denied = -1 }
}

namespace Android.Content.Res
{
    public class Configuration
    {
        public Java.Util.Locale Locale { get; set; }
    }

    public class Resources
    {
        public Configuration Configuration { get; } = new Configuration { Locale = Java.Util.Locale.Default };
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        /// <summary>
        /// Only the locale is copied here and the metrics are ignored, unlike Android, which
        /// applies the whole configuration.
        /// </summary>
        public void UpdateConfiguration(Configuration config, Android.Util.DisplayMetrics metrics) => Configuration.Locale = config.Locale;
        public string GetString(int id) => Device.Current.GetString(id, Configuration.Locale);

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }

    public class AssetManager
    {
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(Device.Current.AppDir, "Assets", fileName));
    }
}
