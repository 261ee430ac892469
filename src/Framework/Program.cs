using System;
using System.Windows.Forms;

namespace Framework
{
    /// <summary>
    /// The start: BPM creates MainForm, which shows the hidden MessageReceiveForm; the client then
    /// waits for the portal's login. Closing MainForm for real (Exit, "EXIT") ends the program.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            BPM.MainForm.FormClosed += delegate { Application.ExitThread(); };
            Application.Run();
        }
    }
}
