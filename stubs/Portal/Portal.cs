// Stand-in for the web portal that starts the client and logs it in. The real portal sends the
// login to the client's receiver window as WM_USER messages, one byte in each WParam and a zero
// WParam to end. Window messages don't cross processes under Mono, so this program runs the
// client's own Main in its process and sends the messages to the receiver window there.
// Usage: Portal.exe name=value ... (names: see Fields; command=main or product:itemId)
// Each further line on standard input is sent as a new command ("PM:1001", "EXIT").
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Portal
{
    public static class Program
    {
        public const int WM_USER = 0x403;

        // The comma-separated login values after "COMMOND", in the order the client reads them.
        public static readonly string[] Fields = {
            "login", "user", "ucode", "uname", "ocode", "org", "userconn", "pubconn",
            "hostname", "hostaddress", "physicalpath", "apppath", "year", "accper",
            "qtyprecision", "prcprecision", "listpagesize", "reportpagesize", "product",
            "authid", "sessionid", "password", "server", "usertype", "reserved", "edition",
            "series", "workinglogbefore" };

        private static readonly string[] Numbers = {
            "accper", "qtyprecision", "prcprecision", "listpagesize", "reportpagesize", "edition" };

        [STAThread]
        public static void Main(string[] args)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            if (AppDomain.CurrentDomain.IsDefaultAppDomain())
            {
                // The client reads its own settings (WinUI.exe.config), not the portal's: the portal
                // runs again in an application domain configured with the client's file.
                AppDomainSetup setup = new AppDomainSetup();
                setup.ApplicationBase = dir;
                setup.ConfigurationFile = Path.Combine(dir, "WinUI.exe.config");
                AppDomain.CreateDomain("WinUI", null, setup).ExecuteAssembly(typeof(Program).Assembly.Location, args);
                return;
            }
            Environment.CurrentDirectory = dir;
            Assembly client = Assembly.LoadFrom(Path.Combine(dir, "WinUI.exe"));
            Thread ui = new Thread(delegate() { client.EntryPoint.Invoke(null, null); });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();

            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string arg in args)
            {
                int eq = arg.IndexOf('=');
                values[arg.Substring(0, eq).ToLower()] = arg.Substring(eq + 1);
            }
            string command = values.ContainsKey("command") ? values["command"] : "main";
            Form receiver = WaitForReceiver();
            Send(receiver, BuildMessage(values, command));

            Thread input = new Thread(delegate()
            {
                for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
                {
                    if (line.Trim() != "") Send(receiver, BuildMessage(values, line.Trim()));
                }
            });
            input.IsBackground = true;
            input.Start();
            ui.Join();
        }

        /// <summary>
        /// The portal's user part ('@'-separated, the ninth field being program]product]command),
        /// one separator, "COMMOND", then the login values.
        /// </summary>
        public static string BuildMessage(IDictionary<string, string> values, string command)
        {
            string[] csv = new string[Fields.Length];
            for (int i = 0; i < Fields.Length; i++)
            {
                string v;
                if (!values.TryGetValue(Fields[i], out v)) v = Array.IndexOf(Numbers, Fields[i]) >= 0 ? "0" : "";
                csv[i] = v;
            }
            string product = csv[Array.IndexOf(Fields, "product")];
            string user = string.Join("@", new string[] { csv[0], csv[1], csv[2], csv[3], csv[4], csv[5], csv[12], csv[13] });
            return user + "@WinUI]" + product + "]" + command + "@COMMOND" + string.Join(",", csv);
        }

        /// <summary>
        /// Waits until the client's hidden receiver window exists and the client's message loop runs
        /// (the window is made inside MainForm's constructor, before the client is ready).
        /// </summary>
        public static Form WaitForReceiver()
        {
            while (true)
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.Name == "MessageReceiveForm" && f.IsHandleCreated)
                    {
                        // The forms may change while the client's thread answers: look again later.
                        if ((bool)f.Invoke(new Func<bool>(() => Application.MessageLoop))) return f;
                        break;
                    }
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Sends the text as the portal does, one byte (in the encoding the client decodes with) per
        /// WM_USER message and a zero to end, handed to the receiver's window procedure on the
        /// receiver's thread: like SendMessage on Windows, this returns once the client is done.
        /// (Mono's own SendMessage may only queue a message, so a later one could overtake it.)
        /// </summary>
        public static void Send(Form receiver, string message)
        {
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            receiver.Invoke(new MethodInvoker(delegate
            {
                foreach (byte b in Encoding.Default.GetBytes(message + "\0"))
                {
                    wndProc.Invoke(receiver, new object[] { Message.Create(receiver.Handle, WM_USER, (IntPtr)b, IntPtr.Zero) });
                }
            }));
        }
    }
}
