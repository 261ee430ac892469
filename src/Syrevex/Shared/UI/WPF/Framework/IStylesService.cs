using System.Windows;

namespace Syrevex.Shared.UI.WPF.Framework
{
    /// <summary>
    /// Interface for services that provide the styles merged into the application's resources.
    /// </summary>
    public interface IStylesService
    {
        /// <summary>
        /// The dictionary of styles to merge.
        /// </summary>
        ResourceDictionary Resources { get; }
    }
}
