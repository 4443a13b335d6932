namespace IED
{
    public class PhysicalMeaningDefinition
    {
        private string _unit;
        private string _name;
        private string _shortName;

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

        public PhysicalMeaningDefinition(string unit, string name, string shortName)
        {
            _unit = unit;
            _name = name;
            _shortName = shortName;
        }
    }
}
