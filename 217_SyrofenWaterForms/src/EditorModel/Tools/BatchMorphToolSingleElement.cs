/*
 * Holds the two options the batch morph editor edits: whether inactive elements are included,
 * false by default, and the target element type as an integer, 0 until set.
 */
namespace Syrofen.Water.Forms.EditorModel.Tools
{
    public class BatchMorphToolSingleElement
    {
        #region Initialization / Disposing Members
        public BatchMorphToolSingleElement()
        {

        }
        #endregion

        #region Public Members
        public bool IncludeInactiveElements
        {
            get { return m_includeInactiveElements; }
            set { m_includeInactiveElements = value; }
        }
        public int TargetElementType
        {
            get { return m_targetElementType; }
            set { m_targetElementType = value; }
        }
        #endregion

        #region IDataMembers
        private bool m_includeInactiveElements = false;
        private int m_targetElementType;
        #endregion
    }
}
