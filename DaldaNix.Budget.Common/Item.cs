/*
 * Describes an item by its name and the ids of its category, frequency and budget type, plus an
 * optional Category object.
 */
namespace DaldaNix.Budget.Common
{
    public class Item
    {
        private int _itemId;
        private string _name;
        private int _categoryId;
        private int _frequencyId;
        private int _budgetTypeId;

        /// <summary>
        /// This object is independent of CategoryId: assigning one does not update the other, and
        /// _Category stays null until a caller sets it, so readers should check before use.
        /// </summary>
        private Category _cat;

        public int ItemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public int CategoryId
        {
            get { return _categoryId; }
            set { _categoryId = value; }
        }
        public int FrequencyId
        {
            get { return _frequencyId; }
            set { _frequencyId = value; }
        }
        public int BudgetTypeId
        {
            get { return _budgetTypeId; }
            set { _budgetTypeId = value; }
        }
        public Category _Category
        {
            get { return _cat; }
            set { _cat = value; }
        }
    }
}
