// Stand-in for the Mono.Android bindings and the device behind them: the members that src/ and
// the host call. The console is the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using _Microsoft.Android.Resource.Designer;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Graphics;

namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject
    {
    }
}

namespace Android.Runtime
{
    public interface IJavaObject
    {
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Content
{
    public class Context
    {
    }

    public class DialogClickEventArgs : EventArgs
    {
    }
}

namespace Android.App
{
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Theme { get; set; }
    }

    public class ActionBar
    {
        public void Hide()
        {
            // No action bar is drawn here.
        }
    }

    public class Activity : Context
    {
        public ActionBar ActionBar { get; } = new ActionBar();
        public List<View> ContentViews { get; } = new();
        public AlertDialog ShowingDialog { get; set; }

        public void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void OnBackPressed()
        {
        }

        public void SetContentView(int layoutResID)
        {
            // The layout is read from an XML file beside the program rather than from compiled
            // resources, and each element becomes one entry of a flat ContentViews list, root
            // first, where Android builds a tree of views.
            string name = typeof(ResourceConstant.Layout).GetFields().First(field => (int)field.GetValue(null) == layoutResID).Name;
            var layout = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "layout", name + ".xml"));
            ContentViews.Clear();
            foreach (var element in layout.Descendants())
            {
                var type = Type.GetType("Android.Widget." + element.Name.LocalName) ?? Type.GetType("Android.Webkit." + element.Name.LocalName);
                var view = (View)Activator.CreateInstance(type);
                string id = (string)element.Attribute(XName.Get("id", "http://schemas.android.com/apk/res/android"));
                if (id != null)
                {
                    view.Id = (int)typeof(ResourceConstant.Id).GetField(id.Split('/')[1]).GetValue(null);
                }
                ContentViews.Add(view);
            }
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)ContentViews.FirstOrDefault(view => view.Id == id);
        }
    }

    public class AlertDialog
    {
        private readonly Dictionary<string, EventHandler<DialogClickEventArgs>> buttons = new();
        private Activity owner;
        private string title;
        private string message;

        public EditText Field { get; private set; }

        public void Click(string label)
        {
            if (buttons.TryGetValue(label, out var handler))
            {
                Dismiss();
                handler(this, new DialogClickEventArgs());
            }
        }

        public void Dismiss()
        {
            owner.ShowingDialog = null;
        }

        public override string ToString()
        {
            return $"dialog \"{title}\" \"{message}\"" + (Field == null ? "" : $" field [{Field.Text}]") + " buttons " + string.Join(" | ", buttons.Keys);
        }

        public class Builder
        {
            private readonly AlertDialog dialog;

            public Builder(Context context)
            {
                dialog = new AlertDialog { owner = (Activity)context };
            }

            public Builder SetTitle(string title)
            {
                dialog.title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.message = message;
                return this;
            }

            public Builder SetView(View view)
            {
                dialog.Field = (EditText)view;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.buttons[text] = handler;
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                // Negative and neutral buttons go into the same label-keyed table as positive
                // ones, so a repeated label replaces the earlier button, unlike Android's three
                // separate button slots.
                return SetPositiveButton(text, handler);
            }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return SetPositiveButton(text, handler);
            }

            public AlertDialog Show()
            {
                dialog.owner.ShowingDialog = dialog;
                Console.WriteLine(dialog);
                return dialog;
            }
        }
    }
}

namespace Android.Views
{
    public class View
    {
        private IOnApplyWindowInsetsListener insetsListener;

        public int Id { get; set; }
        public (int Left, int Top, int Right, int Bottom) Padding { get; private set; }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            Padding = (left, top, right, bottom);
        }

        public void SetOnApplyWindowInsetsListener(IOnApplyWindowInsetsListener listener)
        {
            insetsListener = listener;
        }

        public WindowInsets DispatchApplyWindowInsets(WindowInsets insets)
        {
            // Insets reach only this view's listener and never any child view, unlike Android,
            // where a layout passes them on to its children.
            return insetsListener == null ? insets : insetsListener.OnApplyWindowInsets(this, insets);
        }

        public interface IOnApplyWindowInsetsListener : Android.Runtime.IJavaObject
        {
            WindowInsets OnApplyWindowInsets(View v, WindowInsets insets);
        }
    }

    public record WindowInsets(Insets SystemBarInsets);
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short
    }

    public class Toast
    {
        private string text;

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            // The context and duration are ignored, and Show only prints the text.
            return new Toast { text = text };
        }

        public void Show()
        {
            Console.WriteLine("toast: " + text);
        }
    }

    public class EditText : View
    {
        public EditText(Context context)
        {
        }

        public string Text { get; set; }
    }

    public class FrameLayout : View
    {
    }
}

namespace Android.Webkit
{
    public class WebSettings
    {
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
    }

    public class WebViewClient
    {
    }

    public class WebView : View
    {
        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }

        public void SetWebViewClient(WebViewClient client)
        {
            // This stand-in follows no links, so there is no navigation to keep.
        }

        public void LoadUrl(string url)
        {
            // Only stores and prints the address; no page is fetched, unlike a real WebView.
            Url = url;
            Console.WriteLine("webview: opening " + url);
        }
    }
}
