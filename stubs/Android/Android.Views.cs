// Stand-in for Android.Views (Mono.Android): views, layout and menu inflation from the app's own
// XML files, through the stand-in Device. Only what the app's files call; not Android itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Widget;
using StandIn;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public class View
    {
        public View(Context context) { Context = context; }

        public Context Context { get; }
        public int Id { get; set; }
        public bool Enabled { get; set; } = true;
        public ViewStates Visibility { get; set; }
        internal ViewGroup Parent;

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;

        public T FindViewById<T>(int id) where T : View => (T)Tree.FirstOrDefault(v => v.Id == id);

        internal virtual IEnumerable<View> Tree { get { yield return this; } }
        internal virtual string Shown => "";
        internal void PerformClick() => Click?.Invoke(this, EventArgs.Empty);
        internal void PerformLongClick() => LongClick?.Invoke(this, new LongClickEventArgs(true));

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public void AddView(View child)
        {
            child.Parent = this;
            Children.Add(child);
        }

        internal override IEnumerable<View> Tree => base.Tree.Concat(Children.SelectMany(c => c.Tree));
    }

    public class LayoutInflater
    {
        readonly Context context;

        internal LayoutInflater(Context context) { this.context = context; }

        public View Inflate(int resource, ViewGroup root)
        {
            var view = Build(Device.Current.Xml("Layout", "layout", resource).Root);
            if (root == null)
                return view;
            root.AddView(view);
            return root;
        }

        View Build(XElement e)
        {
            View view;
            switch (e.Name.LocalName)
            {
                case "TextView": view = new TextView(context); break;
                case "EditText": view = new EditText(context); break;
                case "Button": view = new Button(context); break;
                case "ImageButton": view = new ImageButton(context); break;
                case "ImageView": view = new ImageView(context); break;
                case "ListView": view = new ListView(context); break;
                case "RadioGroup": view = new RadioGroup(context); break;
                case "RadioButton": view = new RadioButton(context); break;
                case "com.google.android.gms.ads.AdView": view = new Android.Gms.Ads.AdView(context); break;
                // Any other element, such as a LinearLayout, becomes a plain ViewGroup in this
                // stub, unlike Android, which inflates the class the element names.
                default: view = new ViewGroup(context); break;
            }
            view.Id = Device.Current.ElementId(e);
            if (view is TextView text)
            {
                // Only text and hint are read here; other attributes such as visibility or enabled
                // keep their defaults, unlike Android, which applies them.
                text.Text = Device.Current.Resolve(context, (string)e.Attribute(Device.android + "text"));
                text.Hint = Device.Current.Resolve(context, (string)e.Attribute(Device.android + "hint"));
            }
            if (view is ViewGroup group)
                foreach (var child in e.Elements())
                    group.AddView(Build(child));
            return view;
        }
    }

    public interface IMenu { }

    public interface IMenuItem
    {
        int ItemId { get; }
    }

    class OptionsMenu : IMenu
    {
        internal readonly List<OptionsItem> Items = new List<OptionsItem>();
    }

    class OptionsItem : IMenuItem
    {
        public int ItemId { get; set; }
        internal string Title;
    }

    public class MenuInflater
    {
        readonly Context context;

        internal MenuInflater(Context context) { this.context = context; }

        public void Inflate(int menuRes, IMenu menu)
        {
            // Descendants flattens nested items into one list in this stub, unlike Android, which
            // builds a submenu for an item's own menu.
            foreach (var item in Device.Current.Xml("Menu", "menu", menuRes).Descendants("item"))
            {
                ((OptionsMenu)menu).Items.Add(new OptionsItem
                {
                    ItemId = Device.Current.ElementId(item),
                    Title = Device.Current.Resolve(context, (string)item.Attribute(Device.android + "title"))
                });
            }
        }
    }
}
