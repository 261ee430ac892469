using System;
using System.Windows;
using Syrevex.Shared.Core.ComponentServices;

namespace Syrevex.Shared.UI.WPF.Framework
{
    /// <summary>
    /// Default error service: shows the failure and ends the application with exit code 1 once
    /// its message loop runs.
    /// </summary>
    [ServiceClass(typeof(IErrorService), isDefault: true)]
    internal class DefaultErrorService : IErrorService
    {
        public void Fail(string message, string detail)
        {
            MessageBox.Show(message + Environment.NewLine + detail, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            Application.Current.Shutdown(1);
        }
    }
}
