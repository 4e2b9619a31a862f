/*
 * Pairs a category id with its description as a mutable record; the id reads 0 and the description
 * null until set.
 */
namespace DaldaNix.Budget.Common
{
    public class Category
    {
        private int _categoryId;
        private string _desc;

        public int CategoryId
        {
            get { return _categoryId; }
            set { _categoryId = value; }
        }
        public string Description
        {
            get { return _desc; }
            set { _desc = value; }
        }
    }
}
