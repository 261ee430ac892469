using System;
using System.Windows;
using Syrevex.Shared.Core.ComponentServices;

namespace Syrevex.Shared.UI.WPF.Framework
{
    /// <summary>
    /// Provides default styling for WPF elements used by the default application framework.
    /// </summary>
    [ServiceClass(typeof(IStylesService), isDefault:true)]
    public class DefaultStylesService : IStylesService
    {
        /// <summary>
        /// Each get builds a new dictionary and loads the XAML again. Callers keep separate copies.
        /// </summary>
        public ResourceDictionary Resources
        {
            get
            {
                ResourceDictionary resources = new ResourceDictionary();
                // Relative component URI, resolved inside the assembly named Framework.
                Uri source = new Uri("/Framework;component/DefaultAppResources.xaml", UriKind.Relative);
                resources.Source = source;
                return resources;
            }
        }
    }
}
