using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
namespace Syrofen.Drawing.Control.EditorModel.Support
{
    /// <summary>
    /// Root node of the tree, one per domain element type that has time-variant result fields. It
    /// has no parent, so its identifier is the negated element type, keeping it apart from the
    /// non-negative time series ids of its children.
    /// </summary>
    public class TimeSeriesRootTreeNodeModel : TimeSeriesTreeNodeModelBase
    {
        DomainElementType m_DomainType;
        int m_imageIndex;
        TimeSeriesEditorModel m_DomainTypeEditorModel;
        TimeSeriesEditorModel m_TimeSeriesEditorModel;
        public TimeSeriesRootTreeNodeModel(IDomainProject project, DomainElementType domainType, int imageIndex)
            : base(project, domainType, null, TreeNodeType.RootNode, -(int)domainType)
        {
            m_DomainType = domainType;
            m_imageIndex = imageIndex;
        }
        /// <summary>
        /// Disposes only editor models that were actually created, since both are built lazily on
        /// first access.
        /// </summary>
        public override void Dispose()
        {
            if(m_DomainTypeEditorModel != null)
                m_DomainTypeEditorModel.Dispose();

            if(m_TimeSeriesEditorModel != null)
                m_TimeSeriesEditorModel.Dispose();
        }
        public override TimeSeriesEditorModel TimeSeriesEditorModel
        {
            get
            {
                // Created on first use and shared by every child node through GetRootParent, so
                // all time series of one element type are edited through one model.
                if(m_TimeSeriesEditorModel == null)
                {
                        m_TimeSeriesEditorModel = new TimeSeriesEditorModel((int)DomainElementType, (int)SupportElementType.TimeSeries,
                        TimeSeriesManager,
                        Project.NumericPresentationManager,
                        ((IDomainApplicationModel)Project.ProjectManager.ApplicationModel).SupportElementEventChannel,
                        Project.UndoManager, Project);
                }
                return m_TimeSeriesEditorModel;
            }
        }
        public override TimeSeriesEditorModel DomainTypeEditorModel
        {
            get
            {
                // Built the same way as TimeSeriesEditorModel but kept as a separate instance with
                // Position set to -1.
                if(m_DomainTypeEditorModel == null)
                {
                        m_DomainTypeEditorModel = new TimeSeriesEditorModel((int)DomainElementType, (int)SupportElementType.TimeSeries,
                        TimeSeriesManager,
                        Project.NumericPresentationManager,
                        ((IDomainApplicationModel)Project.ProjectManager.ApplicationModel).SupportElementEventChannel,
                        Project.UndoManager, Project);
                        m_DomainTypeEditorModel.Position = -1;
                }
                return m_DomainTypeEditorModel;
            }
        }
        public override int ImageIndex
        {
            get { return m_imageIndex; }
        }
        public override string Label
        {
            get { return DomainElementManager.DomainElementType().Label; }
            // The label comes from the element type and cannot be renamed, so assignments are
            // ignored.
            set { }
        }
        public override bool AllowNew()
        {
            return true;
        }
        IDomainElementManager DomainElementManager
        {
        	get
        	{
        		return Project.DomainDataSet.DomainElementManager((int)m_DomainType);
        	}
        }
    }
}
