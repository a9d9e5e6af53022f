// Stand-in for Android.App (Mono.Android): activities, their attribute and alert dialogs, run by
// the stand-in Device. Only what the app's files call; not Android itself.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using StandIn;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
    }

    public enum Result { Canceled = 0, Ok = -1 }

    public class Activity : Context
    {
        internal View Content;
        internal readonly List<AlertDialog> Dialogs = new List<AlertDialog>();
        internal OptionsMenu Menu;

        public Intent Intent { get; set; }
        public string Title { get; set; }
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public MenuInflater MenuInflater => new MenuInflater(this);

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnBackPressed() => Finish();

        internal void Create() => OnCreate(null);
        internal void Resume() => OnResume();
        internal void ActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        public void Finish() => Device.Current.Finish(this);
        public void Recreate() => Device.Current.Recreate(this);
        public void SetContentView(int layoutResID) => Content = LayoutInflater.Inflate(layoutResID, null);
        public T FindViewById<T>(int id) where T : View => Content?.FindViewById<T>(id);
        public void StartActivity(Intent intent) => Device.Current.StartActivity(intent);
        public void StartActivityForResult(Intent intent, int requestCode) => Device.Current.StartActivityForResult(this, intent, requestCode);
    }

    public class AlertDialog
    {
        internal string Title, Message;
        internal View View;
        internal readonly string[] Labels = new string[3];
        internal readonly EventHandler<DialogClickEventArgs>[] Handlers = new EventHandler<DialogClickEventArgs>[3];

        public class Builder
        {
            readonly Context context;
            readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context) { this.context = context; }

            public Builder SetTitle(int titleId) => SetTitle(context.Resources.GetString(titleId));
            public Builder SetTitle(string title) { dialog.Title = title; return this; }
            public Builder SetMessage(int messageId) => SetMessage(context.Resources.GetString(messageId));
            public Builder SetMessage(string message) { dialog.Message = message; return this; }
            /// <summary>
            /// SetIcon only checks that the drawable exists, throwing if not, and keeps no icon in
            /// this stub, unlike Android, which shows it in the dialog's title.
            /// </summary>
            public Builder SetIcon(int iconId) { Device.Current.Name("Drawable", iconId); return this; }
            public Builder SetView(View view) { dialog.View = view; return this; }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(0, context.Resources.GetString(textId), handler);
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(0, text, handler);
            public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(1, context.Resources.GetString(textId), handler);
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(1, text, handler);
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(2, context.Resources.GetString(textId), handler);

            Builder Button(int which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Labels[which] = text;
                dialog.Handlers[which] = handler;
                return this;
            }

            /// <summary>
            /// Show draws nothing here: it adds the dialog to the activity's list, where Device
            /// reads it and removes it on a button or Back, unlike Android, which opens a dialog
            /// window.
            /// </summary>
            public AlertDialog Show()
            {
                ((Activity)context).Dialogs.Add(dialog);
                return dialog;
            }
        }
    }
}
