/*
 * Forwards goal results, lookups, listing, saving and deleting to a GoalRepository built with the
 * inherited DataAuthCode, adding no logic of its own.
 */
using System.Collections.Generic;

using DaldaNix.Budget.Common;
using DaldaNix.Budget.Data.DAL;
using DaldaNix.Budget.Common.Details;

namespace DaldaNix.Budget.Core.Services
{
    public class GoalService : ServiceBase
    {
        GoalRepository _dal;

        /// <summary>
        /// Default contructor
        /// </summary>
        public GoalService()
        {
            _dal = new GoalRepository(this.DataAuthCode);
        }

        /// <summary>
        /// Results for the given year, month and account come straight from the repository without
        /// further filtering here.
        /// </summary>
        public IEnumerable<GoalResults> GetGoalResults(int year, int month, int accountId)
        {
            return _dal.GetGoalResults(year, month, accountId);
        }

        public Goal GetGoal(int id)
        {
            return _dal.GetGoal(id);
        }

        public IEnumerable<Goal> GetGoalList(int accountId)
        {
            return _dal.GetGoalList(accountId);
        }

        public int SaveGoal(Goal item)
        {
            return _dal.SaveGoal(item);
        }
        public bool DeleteGoal(int id)
        {
            return _dal.DeleteGoal(id);
        }
    }
}
