using System.Collections.Generic;

using DaldaNix.Budget.Common;
using DaldaNix.Budget.Data.DAL;
using DaldaNix.Budget.Common.Details;

namespace DaldaNix.Budget.Core.Services
{
    /// <summary>
    /// Category service; merge and delete go straight to CategoryRepository with no checks here.
    /// </summary>
    public class CategoryService : ServiceBase
    {
        CategoryRepository _dal;
                
        /// <summary>
        /// Default class constructor
        /// </summary>
        public CategoryService() :base()
        {
            // The repository shares the DataAuthCode from ServiceBase.
            _dal = new CategoryRepository(this.DataAuthCode);
        }

        /// <summary>
        /// Gets a list of Category items
        /// </summary>
        /// <returns>An IEnumerable list of Category items</returns>
        public IEnumerable<Category> GetCategoryList()
        {
            return _dal.GetCategories();
        }

        /// <summary>
        /// Gets a list of Category items in a string array
        /// </summary>
        /// <returns>An string[] list of Category items</returns>
        public string[] GetCategoryArray()
        {
            return _dal.GetCategoryArray();
        }

        /// <summary>
        /// Gets a specific Category item by primary key ID
        /// </summary>
        /// <param name="id">The primary key of the Category item to fetch</param>
        /// <returns>A valid Category item</returns>
        public Category GetCategory(int id)
        {
            return _dal.GetCategory(id);
        }

        /// <summary>
        /// Gets a specific Category item by description
        /// </summary>
        /// <param name="name">The description of the Category item to fetch</param>
        /// <returns>A valid Category item</returns>
        public Category GetCategory(string name)
        {
            return _dal.GetCategory(name);
        }
        
        /// <summary>
        /// Saves a category item
        /// </summary>
        /// <param name="item"><see cref="Category"/> to save</param>
        /// <returns>The ID of the item saved</returns>
        public int SaveCategory(Category item)
        {
            return _dal.SaveCategory(item);
        }

        /// <summary>
        /// Returns whatever the repository reports; no check is made here for items that still use
        /// this category.
        /// </summary>
        public bool DeleteCategory(int id)
        {
            return _dal.DeleteCategory(id);
        }

        /// <summary>
        /// Merges two categories into one
        /// </summary>
        public bool MergeCategory(int categoryToId, int categoryFromId)
        {
            // The argument order matters: the first id is the category that remains and the second
            // is merged into it, matching MergeCategories.
            return _dal.MergeCategories(categoryToId, categoryFromId);
        }
    }

}
