/*
 * Immutable description of a physical quantity: its kind, full name, short name and unit, all
 * fixed in the constructor and exposed read-only.
 */
namespace Ied
{
    public class PhysicalMeaningDefinition
    {
        private PhysicalMeaning _physicalMeaning;
        private string _unit;
        private string _name;
        private string _shortName;

        public PhysicalMeaning PhysicalMeaning
        {
            get { return _physicalMeaning; }
        }

        public string Unit
        {
            get { return _unit; }
        }

        public string Name
        {
            get { return _name; }
        }

        public string ShortName
        {
            get { return _shortName; }
        }

        /// <summary>
        /// The string arguments run name, short name, unit. All three are strings, so swapping them
        /// still compiles.
        /// </summary>
        public PhysicalMeaningDefinition(PhysicalMeaning physicalMeaning, string name, string shortName, string unit)
        {
            _physicalMeaning = physicalMeaning;
            _unit = unit;
            _name = name;
            _shortName = shortName;
        }
    }
}
