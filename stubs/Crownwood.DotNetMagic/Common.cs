// Stands in for Crownwood.DotNetMagic.Common: the visual style a docking manager is drawn in.
namespace Crownwood.DotNetMagic.Common
{
    public enum VisualStyle { IDE2005 }
}
