namespace Syrevex.Shared.UI.WPF.Framework
{
    /// <summary>
    /// Delegate handler for managing selection events on the NavItem data model.
    /// </summary>
    public delegate void NavEventHandler(NavItem sender);
}
