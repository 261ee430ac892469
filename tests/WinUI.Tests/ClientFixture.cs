using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WinUI.Tests
{
    /// <summary>
    /// Starts the client once, as the portal does (its Main on a UI thread of this process), and logs
    /// it in with command "main"; the tests then reach it on its UI thread.
    /// </summary>
    public class ClientFixture
    {
        public static readonly Dictionary<string, string> Login = new Dictionary<string, string> {
            { "login", "admin" }, { "user", "Admin" }, { "ucode", "001" }, { "uname", "Main" },
            { "ocode", "01" }, { "org", "HQ" }, { "userconn", "server=127.0.0.1" }, { "year", "2024" },
            { "accper", "3" }, { "qtyprecision", "2" }, { "prcprecision", "4" }, { "product", "i6" },
            { "server", "127.0.0.1:8080" }, { "usertype", "USER" }, { "workinglogbefore", "true" } };

        public static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
        public static readonly string AutoRunLog = Path.Combine(Dir, "autorun.log");
        public static Form Receiver;

        // The test host is started from elsewhere; the client takes its start-up folder from the
        // process's first argument, as when it is started as WinUI.exe from this folder.
        [DllImport("__Internal")]
        private static extern int mono_runtime_set_main_args(int argc, string[] argv);

        public ClientFixture()
        {
            mono_runtime_set_main_args(1, new[] { Path.Combine(Dir, "WinUI.exe") });
            // The client appends file names to BaseDirectory, which ends with a separator in a program
            // but not in the test runner's application domain.
            AppDomainSetup setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AppDomain.CurrentDomain);
            setup.ApplicationBase = Dir + Path.DirectorySeparatorChar;
            Environment.CurrentDirectory = Dir;
            Environment.SetEnvironmentVariable("CLIENTINNER_LOG", AutoRunLog);
            Thread ui = new Thread(delegate() { typeof(Framework.BPM).Assembly.EntryPoint.Invoke(null, null); });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Receiver = Portal.Program.WaitForReceiver();
            Send("main");
        }

        public void Send(string command)
        {
            Portal.Program.Send(Receiver, Portal.Program.BuildMessage(Login, command));
        }

        public static Framework.MainForm Main { get { return (Framework.MainForm)Framework.BPM.MainForm; } }

        public static T Ui<T>(Func<T> f) { return (T)Receiver.Invoke(f); }

        public static void Ui(Action a) { Receiver.Invoke(a); }

        public static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        /// <summary>Waits for an open window with this title; null after ten seconds.</summary>
        public static Form WaitForm(string text)
        {
            for (int i = 0; i < 100; i++)
            {
                Form found = Ui(delegate
                {
                    foreach (Form f in Application.OpenForms) if (f.Text == text && f.Visible) return f;
                    return null;
                });
                if (found != null) return found;
                Thread.Sleep(100);
            }
            return null;
        }

        /// <summary>Waits until the condition (checked on the UI thread) holds; false after ten seconds.</summary>
        public static bool WaitUntil(Func<bool> condition)
        {
            for (int i = 0; i < 100; i++)
            {
                if (Ui(condition)) return true;
                Thread.Sleep(100);
            }
            return false;
        }
    }

    [CollectionDefinition("Client")]
    public class ClientCollection : ICollectionFixture<ClientFixture>
    {
    }
}
