/*
 * Holds one on/off entry of a report section. An entry is identified by a subsection name and a
 * number and can have a graph child that is itself a subsection. The constructor takes the label
 * from TextManager, using the name as key. Children exposes the graph child only when the entry
 * was built with a graph. GraphSection creates that child on first read and returns the same
 * instance afterwards, so the child's checked state persists between calls.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Common
{
    #region ReportFilterSubsection

    public class ReportFilterSubsection : IReportFilterSubsection
    {
        #region IReportFilterSubsection

        /// <summary>
        /// Starts false, so an entry is off until a caller checks it; graph children rely on this
        /// to start unchecked.
        /// </summary>
        private bool m_boolChecked = false;
        private string m_stringLabel = null;
        private int m_intID = 0;
        private IReportFilterSectionManager m_reportFilterManager = null;
        private string m_stringNotes = null;
        /// <summary>
        /// Stays 0 until set; ReportFilterSectionManager sets it to the owning section's id.
        /// </summary>
        private int m_intParentID = 0;

        private bool m_boolHasGraphSection = false;
        private bool m_boolIsGraphSection = false;
        private IReportFilterSubsection m_graphSubsection = null;
        private int m_intSubsectionID = 0;
        private string m_stringSubsection = null;
        private bool m_boolExpanded = false;

        public ReportFilterSubsection(int id, int subsectionId, string subsection, IModelingElementManager reportFilterManager,
            bool hasGraphSection, bool isGraphSection)
        {
            m_intID = id;
            m_intSubsectionID = subsectionId;
            m_stringSubsection = subsection;
            // The manager argument is cast, so one that does not implement
            // IReportFilterSectionManager makes construction fail with InvalidCastException.
            m_reportFilterManager = (IReportFilterSectionManager)reportFilterManager;
            m_boolHasGraphSection = hasGraphSection;
            m_boolIsGraphSection = isGraphSection;            
            
            Label = TextManager.Current[Subsection];
        }

        public void SetId(int id)
        {
            m_intID = id;
        }

        public FieldCollection SupportedFields()
        {
            return new FieldCollection();
        }

        /// <summary>
        /// Returns a new collection on each call, holding either the single graph child or nothing.
        /// </summary>
        public ModelingElementCollection Children()
        {
            if (HasGraphSection)
            {
                return new ModelingElementCollection(new IModelingElement[] { GraphSection });
            }

            return new ModelingElementCollection();
        }

        public bool Checked
        {
            get { return m_boolChecked; }
            set { m_boolChecked = value; }
        }
        
        public string Label
        {
            get { return m_stringLabel; }
            set { m_stringLabel = value; }
        }

        public int Id
        {
            get { return m_intID; }
        }
        
        public int ParentID
        {
            get { return m_intParentID; }
            set { m_intParentID = value; }
        }

        public IModelingElementManager Manager
        {
            get { return m_reportFilterManager; }
        }
        
        public ModelingElementType ModelingElementType
        {
            get { return ModelingElementType.ReportFilter; }
        }
        
        public string Notes
        {
            get { return m_stringNotes; }
            set { m_stringNotes = value; }
        }

        public bool HasGraphSection
        {
            get { return m_boolHasGraphSection; }
        }

        public IReportFilterSubsection GraphSection
        {
            get
            {
                // Created on first read, whatever HasGraphSection says. The child gets a fresh id
                // from UniqueIdentifierLibrary.NextID, number -1 and an empty name. It is marked
                // IsGraphSection, has no graph of its own, starts unchecked and points ParentID at
                // this subsection. Its constructor first looks up a label for the empty name,
                // which the next line replaces.
                if (m_graphSubsection == null)
                {
                    m_graphSubsection = new ReportFilterSubsection(UniqueIdentifierLibrary.NextID(), -1, string.Empty, Manager, false, true);
                    m_graphSubsection.Label = TextManager.Current["GraphSubsectionLabel"];
                    m_graphSubsection.ParentID = Id;
                }

                return m_graphSubsection;
            }
        }

        /// <summary>
        /// The database report filter section id
        /// </summary>
        public int SubsectionID
        {
            get { return m_intSubsectionID; }
        }

        public string Subsection
        {
            get { return m_stringSubsection; }
        }

        public bool IsGraphSection
        {
            get { return m_boolIsGraphSection; }
        }

        public bool Expanded
        {
            get { return m_boolExpanded; }
            set { m_boolExpanded = value; }
        }

        #endregion IReportFilterSubsection

    }
    #endregion ReportFilterSubsection
}
