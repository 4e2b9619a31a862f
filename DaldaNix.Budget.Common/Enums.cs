/*
 * Groups three nested enums for budget types, payment frequencies and list sort orders.
 */
namespace DaldaNix.Budget.Common
{
    public class Enums
    {
        public enum BudgetTypes
        {
            Bills = 1,
            Purchases = 2,
            Deposit = 3
        }

        public enum Frequencys
        {
            Weekly = 1,
            BiWeekly = 2,
            Monthly = 3,
            BiMonthly = 4,
            Yearly = 5,
            Quarterly = 6
        }

        /// <summary>
        /// Each sort field has an ascending member and a DESC member, with None as 7; the explicit
        /// values stay fixed if members are reordered.
        /// </summary>
        public enum SortOrder
        {
            Date = 1,
            DateDESC = 2,
            Description = 3,
            DescriptionDESC = 4,
            Cleared = 5,
            CleatedDESC = 6,
            None = 7
        }
    }
}
