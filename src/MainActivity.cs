/*
 * Shows one server address full-screen in a WebView and keeps that address in a text file under
 * local application data. On launch, OnCreate reads the file, or asks for an address in a dialog
 * if the file is missing; both paths end in StartWebView, which builds the layout and loads the
 * address. The back button opens a second dialog, filled with the current address, that can save a
 * new one and reload, or end the process. srvIp and webView are shared by all of these, and
 * webView stays null until StartWebView has run. InsetsListener pads the root frame so the page
 * sits clear of the system bars.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.Core.Graphics;
using AndroidX.Core.View;

namespace PosAndroid
{
    [Activity(Label = "@string/app_name", MainLauncher = true, Theme = "@style/SplashTheme")]
    public class MainActivity : Activity
    {
        /// <summary>
        /// Address the WebView loads; it holds "" until it is read from the file or entered in a
        /// dialog.
        /// </summary>
        private string srvIp = "";
        private WebView webView;
        /// <summary>
        /// Resolved against LocalApplicationData; OnCreate reads it and both dialogs write it at
        /// the same path.
        /// </summary>
        private string fileName = "srvip.txt";
        private string DfltUrl = "https://pos-server.example/pos";


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);


            // Get the local application data directory
            string localDataDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);

            string filePath = Path.Combine(localDataDirectory, fileName);
            
            // if needed file does not exists - ask for the server address
            if (!File.Exists(filePath)) // Check if file exists
            {               
                // show input ip form 
                ShowInputDialog();
                // Nothing is loaded or inflated here; the page appears only once the dialog's OK
                // handler calls StartWebView.
                return;
            } 
            
            // read the file and fill-in srvIp
            string fileData = File.ReadAllText(filePath);

            Toast.MakeText(this, "Data Info: " + fileData, ToastLength.Short).Show();

            // The file content is used exactly as stored, with no trimming or checks.
            srvIp = fileData;
            StartWebView();
        }


        private void ShowInputDialog()
        {
            // Create an EditText to accept user input
            var input = new EditText(this);
            input.Text = ""; // Set default text

            // Build the alert dialog
            var alertDialogBuilder = new AlertDialog.Builder(this);
            // The title shows the fallback address that an empty entry will be replaced with.
            alertDialogBuilder.SetTitle(DfltUrl);
            alertDialogBuilder.SetMessage("Server URL/IP:");
            alertDialogBuilder.SetView(input);

            // Define the positive button action (OK)
            alertDialogBuilder.SetPositiveButton("OK", (sender, e) =>
            {

                // save string info to file
                // Get the input from the user
                string ipAddress = input.Text;
                string fileText = ""; // Set default text

                Toast.MakeText(this, "You entered: "+ipAddress, ToastLength.Short).Show();

                // Get the local application data directory
                string localDataDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);

                // An empty entry is replaced by DfltUrl before saving, so submitting "" stores and
                // loads DfltUrl.
                if (string.IsNullOrEmpty(ipAddress))
                {
                    ipAddress = DfltUrl;
                }
                fileText = ipAddress;

                try
                {
                    File.WriteAllText(localDataDirectory + "/" + fileName, fileText);
                }
                catch (Exception ex)
                {
                    new AlertDialog.Builder(this).SetMessage("could not write file: " + localDataDirectory + "/" + fileName + " Error:" + ex.Message).Show();

                }
                finally
                {
                    // This runs in finally, so the page loads for this session even when the write
                    // failed; the file then stays missing and the next launch asks again.
                    srvIp = fileText;

                    Toast.MakeText(this, "Data Info: " + fileText, ToastLength.Short).Show();

                    StartWebView();
               }
            
            });

            // Cancel only closes the dialog, so on first run no page is shown.
            alertDialogBuilder.SetNegativeButton("Cancel", (sender, e) => { return; });

            alertDialogBuilder.Show();
        }
        private void ShowInputDialogExit()
        {
            // Create an EditText to accept user input
            var input = new EditText(this);
            // Prefilled with the current address so it can be edited rather than retyped.
            input.Text = srvIp; // Set srvip text as default

            // Build the alert dialog
            var alertDialogBuilder = new AlertDialog.Builder(this);
            alertDialogBuilder.SetTitle(DfltUrl);
            alertDialogBuilder.SetMessage("Server URL/IP:");
            alertDialogBuilder.SetView(input);

            // Define the positive button action (OK)
            alertDialogBuilder.SetPositiveButton("OK", (sender, e) =>
            {

                // save string info to file
                // Get the input from the user
                string ipAddress = input.Text;
                string fileText = ""; // Set default text

                Toast.MakeText(this, "You entered: " + ipAddress, ToastLength.Short).Show();

                // Get the local application data directory
                string localDataDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);

                if (string.IsNullOrEmpty(ipAddress))
                {
                    ipAddress = DfltUrl;
                }

                fileText = ipAddress;

                try
                {
                    File.WriteAllText(localDataDirectory + "/" + fileName, fileText);
                }
                catch (Exception ex)
                {
                    new AlertDialog.Builder(this).SetMessage("could not write file: " + localDataDirectory + "/" + fileName + " Error:" + ex.Message).Show();

                }
                finally
                {

                    srvIp = fileText;

                    // Back can be pressed before any page was built; reuse the existing WebView
                    // when there is one, otherwise build the layout.
                    if (webView == null)
                    {
                        StartWebView();
                    }
                    else
                    {
                        webView.LoadUrl(srvIp.Contains("://") ? srvIp : "http://" + srvIp);
                    }
                }
            });

            alertDialogBuilder.SetNegativeButton("Cancel", (sender, e) => {  return; });
            // Ends the whole process with code 0 instead of finishing the activity.
            alertDialogBuilder.SetNeutralButton("* EXIT *", (sender, e) => {
                System.Environment.Exit(0);
                return; 
            });

            alertDialogBuilder.Show();
        }


        private void StartWebView()
        {
            // Hide the ActionBar
            ActionBar?.Hide();
            // Replaces the splash-themed window with the layout that holds the frame and the
            // WebView.
            SetContentView(Resource.Layout.activity_main);

            var rootLayout = FindViewById<FrameLayout>(Resource.Id.frame_container);

            rootLayout.SetOnApplyWindowInsetsListener(new InsetsListener());

            webView = FindViewById<WebView>(Resource.Id.webview);

            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.DomStorageEnabled = true;
            // A plain WebViewClient keeps link navigation inside this WebView instead of handing
            // it to another app.
            webView.SetWebViewClient(new WebViewClient());

            // A bare address, such as a plain IP, opens over http.
            webView.LoadUrl(srvIp.Contains("://") ? srvIp : "http://" + srvIp);
        }


        /// <summary>
        /// Back never navigates the page or closes the activity; each press opens the address
        /// dialog.
        /// </summary>
        public override void OnBackPressed()
        {
            ShowInputDialogExit();
        }

    }
    internal class InsetsListener : Java.Lang.Object, Android.Views.View.IOnApplyWindowInsetsListener
    {
        /// <summary>
        /// Applies the system bar insets as padding on the view, so a 24 px status bar gives 24 px
        /// top padding. It returns the insets unchanged, so child views still receive them.
        /// </summary>
        public WindowInsets OnApplyWindowInsets(View v, WindowInsets insets)
        {

            var insetsCompat = WindowInsetsCompat.ToWindowInsetsCompat(insets);
            Insets systemBarsInsets = insetsCompat.GetInsets(WindowInsetsCompat.Type.SystemBars());
            v.SetPadding(systemBarsInsets.Left, systemBarsInsets.Top, systemBarsInsets.Right, systemBarsInsets.Bottom);
            return insets;
        }
    }
}
