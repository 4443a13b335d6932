using System.Windows.Forms;
using Ied.ExtraSettings;

namespace EnipConfigurator
{
    /// <summary>
    /// Диалог групп опроса выбранных алгоритмов передачи: 8 битов <see cref="AlgorithmBitSettings"/>.
    /// Бит, различный у выбранных алгоритмов, показывается неопределённым и при нём остаётся как есть.
    /// </summary>
    public partial class AlgorithmGroupsDialog : Form
    {
        private CheckBox[] checkBoxes;

        public AlgorithmGroupsDialog(AlgorithmSetting[] settings)
        {
            InitializeComponent();
            checkBoxes = new CheckBox[] { chbGeneralC100, chbGroup1C100, chbGroup2C100, chbGroup3C100, chbGroup4C100, chbGroup5C100, chbGeneralC101, chbGroup1C101 };

            for (int i = 0; i < checkBoxes.Length; i++)
            {
                int count = 0, set = 0;
                bool editable = false;
                foreach (AlgorithmSetting setting in settings)
                {
                    if (setting == null)
                        continue;
                    count++;
                    if (setting.BitSettings[i].Value)
                        set++;
                    // Биты C100 энергий и биты C101 прочих величин только для чтения
                    editable |= (setting.AlgorithmGroup == AlgorithmGroup.Energy) == (i >= 6);
                }

                CheckState state = set == 0 ? CheckState.Unchecked : set == count ? CheckState.Checked : CheckState.Indeterminate;
                checkBoxes[i].ThreeState = state == CheckState.Indeterminate;
                checkBoxes[i].CheckState = state;
                checkBoxes[i].Enabled = editable;
            }
        }

        /// <summary>
        /// Состояния 8 битов групп опроса; Indeterminate - оставить как есть.
        /// </summary>
        public CheckState[] CheckStateArray
        {
            get
            {
                CheckState[] states = new CheckState[checkBoxes.Length];
                for (int i = 0; i < checkBoxes.Length; i++)
                    states[i] = checkBoxes[i].CheckState;
                return states;
            }
        }
    }
}
