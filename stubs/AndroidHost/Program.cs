// Stand-in for the Android device: it gives the app its data folder, starts MainActivity, turns
// typed lines into touches and prints what the screen shows after each step.
using System;
using System.Linq;
using Android.Views;
using Android.Webkit;
using AndroidX.Core.Graphics;
using PosAndroid;

namespace AndroidHost
{
    public static class Program
    {
        public static void Main()
        {
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            var activity = new MainActivity();
            activity.PerformCreate(null);
            string line = "";
            do
            {
                var dialog = activity.ShowingDialog;
                if (line == "back" && dialog == null)
                {
                    activity.OnBackPressed();
                }
                else if (line == "back")
                {
                    dialog.Dismiss();
                }
                else if ((line == "type" || line.StartsWith("type ")) && dialog?.Field != null)
                {
                    dialog.Field.Text = line.Substring(Math.Min(line.Length, 5));
                }
                else if (line.StartsWith("click ") && dialog != null)
                {
                    dialog.Click(line.Substring(6));
                }
                var content = activity.ContentViews.FirstOrDefault();
                // Each step sends the same fixed insets to the first view, the layout root, where
                // a device would send its real bar sizes.
                content?.DispatchApplyWindowInsets(new WindowInsets(new Insets(0, 24, 0, 48)));
                var page = activity.ContentViews.OfType<WebView>().FirstOrDefault();
                string screen = page == null ? "no page" : $"page {page.Url} padded {content.Padding}";
                Console.WriteLine("screen: " + screen + (activity.ShowingDialog == null ? "" : ", under " + activity.ShowingDialog));
            }
            while ((line = Console.ReadLine()) != null);
        }
    }
}
