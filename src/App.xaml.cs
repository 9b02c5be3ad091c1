/*
 * Entry point that checks two prerequisites before the WPF application runs: it reads a .NET
 * Framework release number from the registry, then asks WinINet whether a connection exists. Only
 * when both pass does it hook assembly resolution for DLLs embedded as manifest resources and run
 * the app. If either check fails, it shows a message and shuts down without calling Run. OnStartup
 * then lowers the default animation frame rate and sets the startup XAML.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media.Animation;

namespace FirstFloor.ModernUI.App
{
    public partial class App : Application
    {
        /// <summary>
        /// WinINet call that returns true when the system reports an available connection and
        /// writes connection flags to its first argument; the second argument is passed as 0.
        /// </summary>
        [DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState")]
        private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

        [STAThread]
        public static void Main()
        {
            if (CheckNet45() == null)
            {
                MessageBoxResult result = MessageBox.Show(
                    "넷프레임워크가 설치되어 있지 않습니다. microsoft net4.5를 다운로드 할까요?",
                    "Download microsoft net4.5",
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Exclamation);
                if (result == MessageBoxResult.Yes)
                {
                    Process.Start("http://download.microsoft.com/download/B/A/4/BA4A7E71-2906-4B2D-A0E1-80CF16844F5F/dotNetFx45_Full_setup.exe");
                }
                // An App is created only so Shutdown can be called; Run is never reached on this
                // path.
                App closingApp = new App();
                closingApp.Shutdown();
            }
            else if (IsConnectedToInternet())
            {
                // Registered before the App is constructed so that assemblies needed by
                // InitializeComponent and Run can be loaded from embedded resources.
                AppDomain.CurrentDomain.AssemblyResolve += OnResolveAssembly;
                App app = new App();
                app.InitializeComponent();
                app.Run();
            }
            else
            {
                MessageBox.Show("인터넷에 연결되어 있지 않습니다. 인터넷에 연결 후, 미니챗을 실행해 주세요.");
                App closingApp = new App();
                closingApp.Shutdown();
            }
        }

        public static bool IsConnectedToInternet()
        {
            int description;
            return InternetGetConnectedState(out description, 0);
        }

        public static string CheckNet45()
        {
            // GetValue gives the default 0 when the value is missing and null when the key is
            // missing; string.Concat turns null into an empty string, so TryParse fails and the
            // method returns null.
            object releaseValue = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full", "Release", 0);
            int release = 0;
            if (int.TryParse(string.Concat(releaseValue), out release))
            {
                // Accepted values are exactly 378389, exactly 378675, or anything from 378758 up;
                // for example 378700 lies between them and returns null.
                if (release == 378389) return "ok";
                if (release == 378675) return "ok";
                if (release >= 378758) return "ok";
            }
            return null;
        }

        private static Assembly OnResolveAssembly(object sender, ResolveEventArgs e)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            AssemblyName requestedName = new AssemblyName(e.Name);
            string dllName = requestedName.Name + ".dll";
            IEnumerable<string> matches = executingAssembly.GetManifestResourceNames().Where(s => s.EndsWith(dllName));
            if (!matches.Any()) return null;

            string resourceName = matches.First();
            using (Stream stream = executingAssembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null) return null;
                byte[] buffer = new byte[stream.Length];
                try
                {
                    stream.Read(buffer, 0, buffer.Length);
                    return Assembly.Load(buffer);
                }
                catch (IOException)
                {
                    // Returning null leaves the load failure to the runtime, as if no handler were
                    // registered.
                    return null;
                }
                catch (BadImageFormatException)
                {
                    return null;
                }
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // Sets the default for every Timeline that does not set its own DesiredFrameRate, so
            // those animations run at 15 frames per second.
            Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(Timeline), new FrameworkPropertyMetadata { DefaultValue = 15 });
            StartupUri = new Uri("메인.xaml", UriKind.Relative);
        }
    }
}
