/*
 * Holds the description of one foreign-key constraint column: the constraint's name, whether it is
 * dependent, the column it targets and its position within the key. The constructor does not set
 * the position, so ColumnOrder is 0 until it is assigned.
 */
namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    public class ECForeignKeyInfo : IECForeignKeyInfo, IECConstraintInfo
    {
        private string m_constraintName;
        private int m_columnOrder;
        private bool m_isDependent;
        private IECColumnInfo m_targetColumnInfo;
        public ECForeignKeyInfo(string constraintName, bool isDependent, IECColumnInfo targetColumnInfo)
        {
            m_constraintName = constraintName;
            m_isDependent = isDependent;
            m_targetColumnInfo = targetColumnInfo;
        }

        public string ConstraintName { get { return m_constraintName; } set { m_constraintName = value; } }
        public bool IsDependent { get { return m_isDependent; } set { m_isDependent = value; } }
        public IECColumnInfo TargetColumnInfo { get { return m_targetColumnInfo; } set { m_targetColumnInfo = value; } }
        public int ColumnOrder { get { return m_columnOrder; } set { m_columnOrder = value; } }
    }
}
