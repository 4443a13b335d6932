using System.Windows.Forms;

namespace SolvoZa {
    public class TalneZo : TabControl {
        public TalneZo() {
        }
    }
}
