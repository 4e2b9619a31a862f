/*
 * Pairs a frequency id with its description; nothing here limits the id to the 1 to 6 range of
 * Enums.Frequencys.
 */
namespace DaldaNix.Budget.Common
{
    public class Frequency
    {
        private int _frequencyId;
        private string _desc;

        public int FrequencyId
        {
            get { return _frequencyId; }
            set { _frequencyId = value; }
        }
        public string Description
        {
            get { return _desc; }
            set { _desc = value; }
        }
    }
}
