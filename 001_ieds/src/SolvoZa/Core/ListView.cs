using System.Windows.Forms;

namespace SolvoZa
{
	/// <summary>
	/// Specifies what to do with the row.
	/// </summary>
	public enum ListViewItemAction
	{
        /// <summary>
        /// Specifies that one row of the ListView 
        /// should be moved to a new location.
        /// </summary>
		Move,
        /// <summary>
        /// Specifies that one row of the ListView 
        /// should be copied to a new location.
        /// </summary>
        Copy
	}

	/// <summary>
	/// Gibt die Richtung an, in die ein Element 
	/// in einem <see cref="ListView"/> verschoben 
	/// werden soll.
	/// </summary>
	public enum ListViewMoveDirection
	{
        /// <summary>
        /// Specifies that the element should be moved up.
        /// </summary>
        Up,
        /// <summary>
        /// Specifies that the element should be moved down.
        /// </summary>
		Down
	}
}
