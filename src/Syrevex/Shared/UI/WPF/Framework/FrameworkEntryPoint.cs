/*
 * Starts the WPF application for the component framework. The static initializer creates the
 * Application, then applies the registered styles and layout services through IFrameworkApp.
 * MainEntryPoint later runs the registered startup service and enters the WPF message loop,
 * returning its exit code.
 */
using System;
using System.Windows;
using Syrevex.Shared.Core.ComponentServices;

namespace Syrevex.Shared.UI.WPF.Framework
{
    [ServiceClass(typeof(IEntryPointService), isDefault: true)]
    internal class FrameworkEntryPoint : IEntryPointService
    {
        public int MainEntryPoint(string[] args)
        {
            ComponentManager cm = ComponentManager.GetInstance();
            
            IStartupService startup = cm.ServicesRegistry.GetServiceFor(typeof(IStartupService)) as IStartupService;
            startup.Execute();

            // Application.Current is the instance ComponentInitializer created, so that
            // initializer must have run first or this is null. Run blocks until shutdown.
            return Application.Current.Run();
        }

        [ComponentInitializer()]
        public static void ComponentInitializer()
        {
            Application app = new Application();
            // Explicit shutdown stays in effect while styles and layout are applied.
            app.ShutdownMode = ShutdownMode.OnExplicitShutdown;

            ComponentManager cm = ComponentManager.GetInstance();
            IFrameworkApp frameworkApp = cm.ServicesRegistry.GetServiceFor(typeof(IFrameworkApp)) as IFrameworkApp;
            
            IStylesService styles = cm.ServicesRegistry.GetServiceFor(typeof(IStylesService)) as IStylesService;
            frameworkApp.MergeStyles(app, styles);

            ILayoutService layout = cm.ServicesRegistry.GetServiceFor(typeof(ILayoutService)) as ILayoutService;
            frameworkApp.LoadCustomLayout(app, layout);
            
            try
            {
                // After setup, closing the main window ends the app. If this throws
                // InvalidOperationException, explicit mode remains.
                app.ShutdownMode = ShutdownMode.OnMainWindowClose;
            }
            catch (InvalidOperationException)
            {
                //application has been started, safe to ignore exception
            }
        }
    }
}
