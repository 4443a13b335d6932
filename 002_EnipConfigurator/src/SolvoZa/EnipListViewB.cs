/*
 * Defines the move directions and the move-or-copy actions for list view items.
 */
using System.Windows.Forms;

namespace SolvoZa
{
    public enum ListViewItemMoveDirection
    {
        Up,
        Down,
    }

    public enum ListViewItemAction
    {
        Move,
        Copy,
    }
    
}
