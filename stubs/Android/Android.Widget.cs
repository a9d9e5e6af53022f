// Stand-in for Android.Widget (Mono.Android): the widgets, lists and toasts that the app uses,
// shown and driven by the stand-in Device. Only what the app's files call; not Android itself.
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;
using StandIn;

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }

        public string Text { get; set; } = "";
        internal string Hint;
        internal Color TextColor;

        public void SetTextColor(Color color) => TextColor = color;
        internal override string Shown => "\"" + Text + "\"";
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class RadioButton : Button
    {
        bool isChecked;

        public RadioButton(Context context) : base(context) { }

        public bool Checked
        {
            get => isChecked;
            // Setting true inside a RadioGroup unchecks the others and raises CheckedChange even
            // if this button was already checked, unlike Android, which does nothing when the
            // state is unchanged.
            set
            {
                isChecked = value;
                if (value && Parent is RadioGroup group)
                {
                    foreach (var other in group.Children.OfType<RadioButton>().Where(b => b != this))
                        other.isChecked = false;
                    group.Changed(Id);
                }
            }
        }

        internal override string Shown => (isChecked ? "(x) " : "( ) ") + base.Shown;
    }

    public class RadioGroup : ViewGroup
    {
        public RadioGroup(Context context) : base(context) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        internal void Changed(int checkedId) => CheckedChange?.Invoke(this, new CheckedChangeEventArgs(checkedId));

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }
            public int CheckedId { get; }
        }
    }

    public class ImageView : View
    {
        internal string Picture = "";

        public ImageView(Context context) : base(context) { }

        public void SetImageResource(int resId) => Picture = resId == 0 ? "" : Device.Current.Name("Drawable", resId);
        /// <summary>
        /// Only the bitmap's size is recorded here, unlike Android, which draws it.
        /// </summary>
        public void SetImageBitmap(Bitmap bm) => Picture = bm == null ? "" : "bitmap " + bm.Width + "x" + bm.Height;
        public void SetImageURI(Android.Net.Uri uri) => Picture = uri?.ToString() ?? "";
        internal override string Shown => "[" + Picture + "]";
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
    }

    public abstract class BaseAdapter
    {
        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public class AdapterView : ViewGroup
    {
        public AdapterView(Context context) : base(context) { }

        public BaseAdapter Adapter { get; set; }
        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        internal void PerformItemClick(int position) => ItemClick?.Invoke(this, new ItemClickEventArgs(position));
        internal void PerformItemLongClick(int position) => ItemLongClick?.Invoke(this, new ItemLongClickEventArgs(position));

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position) { Position = position; }
            public int Position { get; }
        }

        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context) { }
    }

    public class Toast
    {
        string text;

        public Toast(Context context) { }

        public ToastLength Duration { get; set; }
        public View View { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { text = text, Duration = duration };
        public static Toast MakeText(Context context, int resId, ToastLength duration) => MakeText(context, context.Resources.GetString(resId), duration);

        /// <summary>
        /// Show only records the text for Device, unlike Android, which displays it; a toast with a
        /// custom View records the first non-empty text of its TextViews.
        /// </summary>
        public void Show() => Device.Current.Toasts.Add(text ?? View.Tree.OfType<TextView>().Select(t => t.Text).FirstOrDefault(t => t != ""));
    }
}
