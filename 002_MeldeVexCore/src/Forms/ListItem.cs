/*
 * A list entry that shows Text while carrying any Value; SetSelectedValue selects the first
 * ListItem in a ListBox whose Value is the same object reference, returning false when none
 * matches.
 */
using System.Windows.Forms;

namespace MeldeVex.Core.Forms
{
    public class ListItem : ListViewItem
    {
        object _Value;
        public ListItem(object o, string text) { _Value = o; Text = text; }
        public virtual object Value { get { return _Value; } set { _Value = value; } }
        public override string ToString() { return Text; }
        public static bool SetSelectedValue(ListBox control, object value)
        {
            foreach (ListItem item in control.Items)
                if (item.Value == value)
                {
                    control.SelectedItem = item;
                    return true;
                }
            return false;
        }
    }
}
