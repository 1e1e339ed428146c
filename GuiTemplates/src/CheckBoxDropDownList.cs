/*
 * A RadDropDownList whose rows are drawn as a checkbox beside a label, and whose bound rows copy
 * name and checked state from their CheckableListItem.
 */
using Telerik.WinControls.UI;
using Telerik.WinControls;
using Telerik.WinControls.Data;

namespace GuiTemplates
{
    public class CheckBoxDropDownList : RadDropDownList
    {
        public CheckBoxDropDownList()
        {
            this.ItemDataBound += new Telerik.WinControls.UI.ListItemDataBoundEventHandler(myItemDataBound);
            this.CreatingVisualListItem += CheckBoxDropDownList_CreatingVisualListItem;
            this.DropDownSizingMode = SizingMode.UpDownAndRightBottom;
        }

        void CheckBoxDropDownList_CreatingVisualListItem(object sender, CreatingVisualListItemEventArgs args)
        {
            args.VisualItem = new CustomVisualItem();
        }

        private void myItemDataBound(object sender, ListItemDataBoundEventArgs args)
        {
            // Expects each bound row to already be a CustomListDataItem wrapping a
            // CheckableListItem; any other type makes these casts throw.
            CustomListDataItem item = (CustomListDataItem)args.NewItem;
            CheckableListItem listItem = (CheckableListItem)item.DataBoundItem;
            item.Name = listItem.Name;
            item.Available = listItem.Available;
        }
    }
}
