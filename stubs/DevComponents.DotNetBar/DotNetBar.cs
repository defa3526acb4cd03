// Stand-in for the commercial DevComponents DotNetBar control suite, which no registry serves:
// only the menu bar and ButtonItem that src/mainFrm.Designer.cs uses, built on WinForms ToolStrip classes.
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class Bar : MenuStrip
    {
    }

    public class ButtonItem : ToolStripMenuItem
    {
        public ButtonItem(string name, string text) : base(text)
        {
            Name = name;
        }

        public ToolStripItemCollection SubItems
        {
            get { return DropDownItems; }
        }
    }
}
