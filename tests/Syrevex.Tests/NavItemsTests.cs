/*
 * Checks NavItems.Find. It searches a group's items before the group's later siblings, reports
 * through its out parameter the collection that holds the match, and compares tags by reference,
 * so a separately boxed 5 finds nothing and leaves parent null.
 */
using Syrevex.Shared.UI.WPF.Framework;
using Xunit;

namespace Syrevex.Tests
{
    public class NavItemsTests
    {
        [Fact]
        public void FindIsDepthFirstAndReportsTheParentCollection()
        {
            object tag = new object();
            NavItems root = new NavItems();
            NavGroup group = new NavGroup("Group", null, null);
            NavRadioButton nested = new NavRadioButton("Nested", null, tag, false);
            group.Items.Add(nested);
            root.Add(group);
            // Later has the same tag but comes after the group, so getting nested back shows the
            // search is depth-first.
            root.Add(new NavRadioButton("Later", null, tag, false));

            NavItems parent;
            Assert.Same(nested, root.Find(tag, out parent));
            Assert.Same(group.Items, parent);
        }

        [Fact]
        public void FindComparesTagsByReference()
        {
            NavItems root = new NavItems();
            root.Add(new NavButton("Five", null, 5));

            NavItems parent;
            Assert.Null(root.Find(5, out parent));
            Assert.Null(parent);
        }
    }
}
