/*
 * Holds one join condition between two row definitions: a left column, a right column and the
 * comparison operation linking them, set once by the constructor and then only read.
 */
using Bentley.EngineeringContent.SelectionCriteria;

namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
	// Defines relationships between row definitions for join purpose.
    public class ECTableJoinDefinition
    {
        private IECColumnDefinition m_left;
        private IECColumnDefinition m_right;
        private ECPropertyComparisonOperations m_op;

        public IECColumnDefinition Left { get { return m_left; } }
        public IECColumnDefinition Right { get { return m_right; } }
        public ECPropertyComparisonOperations Operation { get { return m_op; } }

        /// <summary>
        /// Stores the arguments as given, without null checks.
        /// </summary>
        public ECTableJoinDefinition(IECColumnDefinition left, IECColumnDefinition right, ECPropertyComparisonOperations op)
		{
            m_left = left;
            m_right = right;
            m_op = op;
        }
    }
}
