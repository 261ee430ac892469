using System;
using System.Windows;
using Syrevex.Shared.Core.ComponentServices;

namespace Syrevex.Shared.UI.WPF.Framework
{
    /// <summary>
    /// Interface for implementing and providing services for a WPF app.
    /// </summary>
    internal interface IFrameworkApp
    {
        /// <summary>
        /// Loads a custom layout for the application.
        /// </summary>
        /// <param name="app">The WPF application that is using this service.</param>
        /// <param name="layout">The WPF layout service to load a custom layout for the app.</param>
        void LoadCustomLayout(Application app, ILayoutService layout);
        /// <summary>
        /// Add consistent styles to the WPF application's resources.
        /// </summary>
        /// <param name="app">The WPF application to apply the styles to.</param>
        /// <param name="styles">The styles service which provides optional custom style to the application.</param>
        void MergeStyles(Application app, IStylesService styles);
    }

    /// <summary>
    /// Implementer of the IFrameworkApp interface for creating main application objects.
    /// </summary>
    [ServiceClass(typeof(IFrameworkApp), isDefault:true)]
    internal class FrameworkApp : IFrameworkApp
    {
        /// <summary>
        /// A window from the layout service wins over its StartupUri. With the default layout
        /// service MainWindow is never null, so its StartupUri is never used. When both are null,
        /// the failure goes to the error service and the app is left with neither.
        /// </summary>
        public void LoadCustomLayout(Application app, ILayoutService layout)
        {
            // Reading MainWindow can construct the window, which runs any customization service.
            Window window = layout.MainWindow;
            Uri startupUri = layout.StartupUri;

            if (window != null)
            {
                app.MainWindow = window;
                return;
            }

            if (startupUri != null)
            {
                app.StartupUri = startupUri;
                return;
            }

            // Request the error service directly to report an error since this method is
            // outside the standard event handling process of the application framework
            ComponentManager cm = ComponentManager.GetInstance();
            IErrorService error = cm.ServicesRegistry.GetServiceFor(typeof(IErrorService)) as IErrorService;
            error.Fail("The application could not start because neither a non-null StartupUri nor a non-null MainWindow was provided by the layout service.",
                String.Format("The layout service was provided by {0}.",
                    layout.GetType().ToString()));
        }

        /// <summary>
        /// Appends another merged dictionary on each call; in WPF lookups, dictionaries added later
        /// win over earlier ones with the same key.
        /// </summary>
        public void MergeStyles(Application app, IStylesService styles)
        {
            app.Resources.MergedDictionaries.Add(styles.Resources);
        }
    }
}
