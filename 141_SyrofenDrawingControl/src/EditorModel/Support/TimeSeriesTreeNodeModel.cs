using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;

namespace Syrofen.Drawing.Control.EditorModel.Support
{
    /// <summary>
    /// Leaf node for one time series. It has no state of its own beyond the id, and it borrows the
    /// editor models of its root.
    /// </summary>
    public class TimeSeriesTreeNodeModel : TimeSeriesTreeNodeModelBase
    {
        int m_TimeSeriesId;
        const int TimeSeriesFieldDataIconIndex = 0;
        public TimeSeriesTreeNodeModel(IDomainProject project, int timeSeriesId, ITreeNodeModel nodeParent)
            : base(project, ((TimeSeriesTreeNodeModelBase)nodeParent).DomainElementType, (TimeSeriesTreeNodeModelBase)nodeParent,
                    TreeNodeType.TimeSeriesEntryNode, timeSeriesId)
        {
            m_TimeSeriesId = timeSeriesId;
        }
        public override TimeSeriesEditorModel TimeSeriesEditorModel
        {
            get { return GetRootParent().TimeSeriesEditorModel; }
        }
        public override TimeSeriesEditorModel DomainTypeEditorModel
        {
            get { return GetRootParent().DomainTypeEditorModel; }
        }
        public override int ImageIndex
        {
            get { return TimeSeriesFieldDataIconIndex; }
        }

        public override string Label
        {
            // Label reads and writes go straight to the time series manager's "Label" field, so a
            // rename takes effect at once without waiting for Commit.
            get { return (string)TimeSeriesLabelField.GetValue(m_TimeSeriesId); }
            set
            {
                IEditField labelField = (IEditField)TimeSeriesLabelField;
                labelField.SetValue(m_TimeSeriesId, value);
            }
        }
        public override bool AllowLabelEdit()
        {
            return true;
        }
        public override bool AllowRemove()
        {
            return true;
        }
        public int TimeSeriesElementId
        {
            get { return m_TimeSeriesId; }
        }
        // This element doesn't have a label property.
        IField TimeSeriesLabelField
        {
            get
            {
                ISupportElementManager tsManager = Project.DomainDataSet.SupportElementManager((int)SupportElementType.TimeSeries);
                return tsManager.ModelingElementField("Label"); ;
            }
        }

    }
}
