using System.Collections;
using System.Windows.Forms;

/// <summary>
/// Sorts ListView rows by the text of one column. Assign it to ListViewItemSorter and sort again
/// after changing the column or the order.
/// </summary>
public class ListViewColumnSorter : IComparer
{
    /// <summary>
    /// Specifies the column to be sorted
    /// </summary>
    private int ColumnToSort;

    /// <summary>
    /// Specifies the order in which to sort (i.e. 'Ascending').
    /// </summary>
    private SortOrder OrderOfSort;

    /// <summary>
    /// Case insensitive comparer object
    /// </summary>
    private CaseInsensitiveComparer ObjectCompare;

    public ListViewColumnSorter()
    {
        // Initialize the column to '0'
        this.ColumnToSort = 0;

        // Initialize the sort order to 'none'
        this.OrderOfSort = SortOrder.None;

        // Initialize the CaseInsensitiveComparer object
        this.ObjectCompare = new CaseInsensitiveComparer();
    }

    /// <summary>
    /// Both arguments must be ListViewItem, or the cast throws. Each item needs a subitem at
    /// SortColumn, or the indexer throws.
    /// </summary>
    public int Compare(object x, object y)
    {
        // Text is compared as strings, ignoring case, using the current culture. So "10" sorts
        // before "9", and "apple" equals "Apple".
        int compareResult;
        ListViewItem listviewX, listviewY;
        listviewX = (ListViewItem)x;
        listviewY = (ListViewItem)y;

        // Compare the two items

        compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);

        // Calculate correct return value based on object comparison
        if (OrderOfSort == SortOrder.Ascending)
        {
            // Ascending sort is selected, return normal result of compare operation
            return compareResult;
        }
        else if (OrderOfSort == SortOrder.Descending)
        {
            // Descending sort is selected, return negative result of compare operation
            return (-compareResult);
        }
        else
        {
            // Return '0' to indicate they are equal
            return 0;
        }
    }

    /// <summary>
    /// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0').
    /// </summary>
    public int SortColumn
    {
        // There is no range check here. An index past a row's subitems only fails once Compare
        // runs.
        set
        {
            ColumnToSort = value;
        }
        get
        {
            return ColumnToSort;
        }
    }

    /// <summary>
    /// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
    /// </summary>
    public SortOrder Order
    {
        // With SortOrder.None, Compare returns 0 for every pair.
        set
        {
            OrderOfSort = value;
        }
        get
        {
            return OrderOfSort;
        }
    }

}
