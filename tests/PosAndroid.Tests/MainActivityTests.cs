/*
 * Each test starts MainActivity through PerformCreate, answers the address dialog it finds in
 * ShowingDialog, then checks the saved srvip.txt, the WebView's Url and the dialog or toast text
 * that the stubs print. The constructor points XDG_DATA_HOME at a fresh temp folder, which is
 * where .NET on Unix puts LocalApplicationData. It also captures Console output. One test instead
 * runs the app as a separate process and feeds it typed lines.
 */
using System;
using System.Diagnostics;
using System.IO;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.Core.Graphics;
using Xunit;

namespace PosAndroid.Tests
{
    // One class, so that the tests run one at a time, each with its own XDG_DATA_HOME.
    public class MainActivityTests
    {
        private const string Address = "http://127.0.0.1:8080/pos";
        /// <summary>
        /// Expected as the dialog's title, and as the address saved and opened when the entry is
        /// left empty.
        /// </summary>
        private const string DefaultAddress = "https://pos-server.example/pos";
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own empty folder.
        /// </summary>
        private readonly string dataFolder = Directory.CreateTempSubdirectory().FullName;
        private readonly StringWriter output = new StringWriter();

        public MainActivityTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataFolder);
            Console.SetOut(output);
        }

        private string SavedFile => Path.Combine(dataFolder, "srvip.txt");

        private static MainActivity Start()
        {
            var activity = new MainActivity();
            activity.PerformCreate(null);
            return activity;
        }

        /// <summary>
        /// Returns null until the activity has set its content view, which the first-start tests
        /// expect only after an address is accepted.
        /// </summary>
        private static WebView Page(MainActivity activity)
        {
            return activity.FindViewById<WebView>(Resource.Id.webview);
        }

        /// <summary>
        /// Needs a showing dialog with an entry field, or it throws NullReferenceException.
        /// </summary>
        private static void Enter(MainActivity activity, string text, string button)
        {
            activity.ShowingDialog.Field.Text = text;
            activity.ShowingDialog.Click(button);
        }

        [Fact]
        public void FirstStartAsksForTheAddressThenSavesAndOpensIt()
        {
            var activity = Start();
            // A first start shows an empty field and only OK and Cancel, before any page exists.
            Assert.Equal($"dialog \"{DefaultAddress}\" \"Server URL/IP:\" field [] buttons OK | Cancel", activity.ShowingDialog.ToString());
            Assert.Null(Page(activity));

            Enter(activity, Address, "OK");
            var page = Page(activity);
            Assert.Equal(Address, File.ReadAllText(SavedFile));
            Assert.Equal(Address, page.Url);
            Assert.True(page.Settings.JavaScriptEnabled && page.Settings.DomStorageEnabled);
        }

        [Fact]
        public void FirstStartWithAnEmptyEntrySavesAndOpensTheDefaultAddress()
        {
            var activity = Start();
            Enter(activity, "", "OK");
            Assert.Equal(DefaultAddress, File.ReadAllText(SavedFile));
            Assert.Equal(DefaultAddress, Page(activity).Url);
        }

        [Fact]
        public void LaterStartOpensTheSavedAddressWithoutAsking()
        {
            File.WriteAllText(SavedFile, Address);
            var activity = Start();
            Assert.Null(activity.ShowingDialog);
            Assert.Contains("toast: Data Info: " + Address, output.ToString());
            Assert.Equal(Address, Page(activity).Url);
        }

        [Fact]
        public void BackChangesTheAddressInTheSamePage()
        {
            File.WriteAllText(SavedFile, Address);
            var activity = Start();
            var page = Page(activity);
            activity.OnBackPressed();
            // Back fills the field with the current address and adds an exit button.
            Assert.Equal($"dialog \"{DefaultAddress}\" \"Server URL/IP:\" field [{Address}] buttons OK | Cancel | * EXIT *", activity.ShowingDialog.ToString());
            activity.ShowingDialog.Click("Cancel");
            Assert.Equal(Address, File.ReadAllText(SavedFile));
            Assert.Equal(Address, page.Url);

            activity.OnBackPressed();
            Enter(activity, "http://127.0.0.1:8081/pos", "OK");
            Assert.Equal("http://127.0.0.1:8081/pos", File.ReadAllText(SavedFile));
            // The address is changed on the existing WebView rather than on a newly created one.
            Assert.Same(page, Page(activity));
            Assert.Equal("http://127.0.0.1:8081/pos", page.Url);

            activity.OnBackPressed();
            Enter(activity, "", "OK");
            Assert.Equal(DefaultAddress, File.ReadAllText(SavedFile));
            Assert.Equal(DefaultAddress, page.Url);

            activity.OnBackPressed();
            Enter(activity, "127.0.0.1:8080/pos", "OK");
            Assert.Equal(Address, page.Url);
            Assert.Equal(Address, Page(Start()).Url);
        }

        [Fact]
        public void BackAfterAFirstStartCancelStartsThePage()
        {
            var activity = Start();
            activity.ShowingDialog.Click("Cancel");
            Assert.Null(Page(activity));
            activity.OnBackPressed();
            Enter(activity, Address, "OK");
            Assert.Equal(Address, Page(activity).Url);
        }

        [Fact]
        public void ExitEndsTheApp()
        {
            File.WriteAllText(SavedFile, Address);
            // Exit is tested in a separate dotnet process that shares the test's data folder, so
            // that ending the app cannot end the test run.
            var start = new ProcessStartInfo("dotnet", typeof(MainActivity).Assembly.Location) { RedirectStandardInput = true, RedirectStandardOutput = true };
            start.Environment["XDG_DATA_HOME"] = dataFolder;
            var host = Process.Start(start);
            // Back opens the dialog, since a saved address means none is showing, then exit is
            // clicked; the app must quit with code 0 within 60 seconds.
            host.StandardInput.WriteLine("back\nclick * EXIT *");
            Assert.True(host.WaitForExit(60000));
            Assert.Equal(0, host.ExitCode);
        }

        [Fact]
        public void PageContainerIsPaddedBySystemBarInsets()
        {
            File.WriteAllText(SavedFile, Address);
            var container = Start().FindViewById<FrameLayout>(Resource.Id.frame_container);
            // The container's padding is expected to equal the system-bar insets, side for side.
            container.DispatchApplyWindowInsets(new WindowInsets(new Insets(1, 2, 3, 4)));
            Assert.Equal((1, 2, 3, 4), container.Padding);
        }

        [Fact]
        public void UnwritableAddressFileIsReportedAndThePageStillOpens()
        {
            // A folder at the file's path makes the write fail; the app is expected to show an
            // error dialog with an empty title and still open the page.
            Directory.CreateDirectory(SavedFile);
            var activity = Start();
            Enter(activity, Address, "OK");
            Assert.StartsWith($"dialog \"\" \"could not write file: {SavedFile} Error:", activity.ShowingDialog.ToString());
            Assert.Equal(Address, Page(activity).Url);
        }
    }
}
