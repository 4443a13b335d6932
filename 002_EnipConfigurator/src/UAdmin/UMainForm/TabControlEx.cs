/*
 * A TabControl subclass whose empty constructor adds nothing of its own.
 */
using System.Windows.Forms;

namespace SolvoZa {
    public class TabControlEx : TabControl {
        public TabControlEx() {
        }
    }
}
