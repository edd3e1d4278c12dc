using System;

using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.Drawing.Control.EditorModel.Support
{
    /// <summary>
    /// Parent is null only for root nodes. GetRootParent and the path building in the tree model
    /// depend on that.
    /// </summary>
    public abstract class TimeSeriesTreeNodeModelBase : TreeNodeModelBase, IDisposable
    {
        IDomainProject m_Project;
        DomainElementType m_DomainElementType;
        TimeSeriesTreeNodeModelBase m_NodeParent;

        public TimeSeriesTreeNodeModelBase(IDomainProject project, DomainElementType domainType, TimeSeriesTreeNodeModelBase nodeParent, TreeNodeType nodeType, int nodeIdentifier)
            : base((int)nodeType, nodeIdentifier)
        {
            m_Project = project;
            m_DomainElementType = domainType;
            m_NodeParent = nodeParent;
        }

        /// <summary>
        /// Returns the node itself when Parent is null. For a leaf it returns its root after one
        /// step.
        /// </summary>
        public TimeSeriesTreeNodeModelBase GetRootParent()
        {
            TimeSeriesTreeNodeModelBase parent = this;
            while (parent.Parent != null)
                parent = parent.Parent;
            return parent;
        }
        public abstract TimeSeriesEditorModel TimeSeriesEditorModel { get; }
        public abstract TimeSeriesEditorModel DomainTypeEditorModel { get; }

        /// <summary>
        /// Does nothing by default. Only roots own editor models that need disposing.
        /// </summary>
        public virtual void Dispose()
        {
        }
        /// <summary>
        /// All permissions default to false. Subclasses opt in: roots allow new, leaves allow
        /// rename and remove.
        /// </summary>
        public virtual bool AllowEdit()
        {
            return false;
        }
        public virtual bool AllowLabelEdit()
        {
            return false;
        }
        public virtual bool AllowNew()
        {
            return false;
        }
        public virtual bool AllowRemove()
        {
            return false;
        }
        public abstract int ImageIndex { get; }
        public abstract string Label { get; set; }

        public DomainElementType DomainElementType
        {
            get { return m_DomainElementType; }
        }
        public IDomainProject Project
        {
            get { return m_Project; }
        }
        public ISupportElementManager TimeSeriesManager
        {
            get { return Project.DomainDataSet.SupportElementManager((int)SupportElementType.TimeSeries); }
        }
        public TimeSeriesTreeNodeModelBase Parent
        {
            get { return m_NodeParent; }
        }
    }
}
