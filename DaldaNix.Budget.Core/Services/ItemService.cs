using System.Collections.Generic;
using System.Linq;

using DaldaNix.Budget.Common;
using DaldaNix.Budget.Data.DAL;
using DaldaNix.Budget.Common.Details;
using static DaldaNix.Budget.Common.Enums;

namespace DaldaNix.Budget.Core.Services
{
    /// <summary>
    /// Item service; all behaviour, including merging, lives in ItemRepository.
    /// </summary>
    public class ItemService : ServiceBase
    {
        /// <summary>
        /// DAL layer to connect to items in the DB
        /// <seealso cref="ItemRepository"/> for attributes and information
        /// </summary>
        ItemRepository _dal;

        #region "Constructors"

        /// <summary>
        /// Default class constructor
        /// </summary>
        public ItemService()
            : base()
        {
            // Built with the shared DataAuthCode, like the other services.
            _dal = new ItemRepository(this.DataAuthCode); 
        }
        #endregion

        #region "Item Items"

        /// <summary>
        /// Gets the index ID based on the description
        /// </summary>
        /// <param name="name">The description of the item index to get</param>
        public int GetItemID(string name)
        {
            // Resolves a description to its key; what happens when no item matches is decided by
            // the repository.
            return _dal.GetItemID(name);
        }

        /// <summary>
        /// Get Item by primary key
        /// </summary>
        /// <param name="id">The primary key of the item to load</param>
        /// <returns><see cref="Item"/> fully populated item</returns>
        public Item GetItem(int id)
        {
            return _dal.GetItem(id);
        }


        /// <summary>
        /// Gets an index item by name
        /// </summary>
        /// <param name="name">The name/description of the index item</param>
        /// <returns><see cref="Item"/></returns>
        public Item GetItem(string name)
        {
            return _dal.GetItem(name);
        }

        /// <summary>
        /// Save a budget item to the database
        /// </summary>
        /// <param name="item">The <see cref="Item"/> to save</param>
        /// <returns>The ID of the item saved</returns>
        public int SaveItem(Item item)
        {
            return _dal.SaveItem(item);
        }

        /// <summary>
        /// Gets a list of items from the <see cref="Item"/>
        /// </summary>
        /// <returns>A list of fully populated <see cref="Item"/>s</returns>
        public IEnumerable<Item> GetItemList()
        {
            return _dal.GetItemList();
        }

        /// <summary>
        /// Gets an array of budgetitems
        /// </summary>
        /// <returns>A string array of budgetitems</returns>
        public string[] GetItemArray()
        {
            return _dal.GetItemArray();
        }

        /// <summary>
        /// Gets a list of items based on a budgetType
        /// </summary>
        /// <param name="budgetType"><see cref="BudgetTypes"/>enum to filter by</param>
        public string[] GetItemArray(BudgetTypes budgetType)
        {
            // Only items of the given BudgetTypes are returned, as names rather than objects.
            return _dal.GetItemArray(budgetType);
        }

        /// <summary>
        /// Deletes an item from the Item table
        /// </summary>
        /// <param name="itemId">The PK of the item to be deleted</param>
        /// <returns>True/False</returns>
        public bool DeleteItem(int itemId)
        {
            return _dal.DeleteItem(itemId);
        }

        /// <summary>
        /// Merges a single item into another
        /// </summary>
        public bool MergeItems(int itemToId, int itemFromId)
        {
            // The first id is the item that remains and the second is the one merged into it;
            // swapping them reverses the merge.
            return _dal.MergeItems(itemToId, itemFromId);
        }

        /// <summary>
        /// The count of items with no category, as reported by the repository.
        /// </summary>
        public int GetUnassignedItemCount()
        {
            return _dal.GetUnassignedItemCount();
        }
        #endregion
    }
}
