using System;
using Syrevex.Shared.Core.ComponentServices;
using Syrevex.Shared.UI.WPF.Framework;

namespace SyrevexExample
{
    internal static class Program
    {
        /// <summary>
        /// Registers the services of the framework and of this program, runs the component
        /// initializers (they build the application and its main window), then runs the entry point.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            ComponentManager cm = ComponentManager.GetInstance();
            cm.Initialize(typeof(MainWindow).Assembly, typeof(Program).Assembly);

            IEntryPointService entryPoint = cm.ServicesRegistry.GetServiceFor(typeof(IEntryPointService)) as IEntryPointService;
            return entryPoint.MainEntryPoint(args);
        }
    }
}
