/*
 * Supplies a read-only column that shows, for each topology element, the label of either its start
 * node or its stop node, as chosen by the constructor flag. A read takes the node id from a
 * topology field that is fetched once and cached. It finds the node's manager through the domain
 * data set and reads that node's Label. It then formats the id and label through a wrapper built
 * with the project's element identifier format.
 */
using System;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
  public class StartStopNodeLabelFieldDefinition : DomainFieldDefinition
  {
    #region Constructor
    public StartStopNodeLabelFieldDefinition(IElementEditorModel aeditormodel, IField afield, string astringName, object adefaultValue, IModelingElementManager amanager,
			bool aboolIsStartNode, IProject project)
      : base(aeditormodel, afield, astringName, adefaultValue)
    {
      m_manager = amanager;
			m_project = project;
			m_boolIsStartNode = aboolIsStartNode;
    }
    #endregion

		#region Public Method
		/// <summary>
		/// Both read-only overloads return true for any id or position, and SetAttributeValue
		/// discards values, so this column can never be edited.
		/// </summary>
		public override bool GetReadOnly(int aid)
		{
			return true;
		}

		public override bool GetReadOnlyAt(int aposition)
		{
			return true;
		}
		#endregion

		#region Public Property
		public IField StartNodeField
    {
      get
      {
				if (m_fieldStartNodeField == null)
				{
					// The cast needs the manager passed to the constructor to implement
					// IDomainElementManager.
					m_fieldStartNodeField = ((IDomainElementManager)Manager).DomainElementField
						("HMITopologyStartNodeID", "HMIDataSetTopology");
				}
				return m_fieldStartNodeField;
      }
    }

    public IField StopNodeField
    {
      get
      {
				if (m_fieldStopNodeField == null)
				{
					m_fieldStopNodeField = ((IDomainElementManager)Manager).DomainElementField
						("HMITopologyStopNodeID", "HMIDataSetTopology");
				}
				return m_fieldStopNodeField;
      }
    }

		public bool IsStartNode
		{
			get
			{
				return m_boolIsStartNode;
			}
		}
		#endregion


		#region Protected Method
		protected override object GetAttributeValue(int aid)
		{
			return StartStopNodeLabelAndID(aid);
		}

		protected override void SetAttributeValue(int aid, object avalue)
		{
		}
		#endregion

		#region Private Method
		private IModelingElementManager GetManager(int aintId)
		{
			// The node may be of a different element type than the topology element, so its
			// manager is found from the type id of the node's own id.
			return Manager.DomainDataSet.DomainElementManager(Manager.DomainDataSet.DomainElementTypeID(aintId));
		}

		/// <summary>
		/// Format exactly as the StartNodeID or StopNodeID column.
		/// </summary>
		private object StartStopNodeLabelAndID(int aintId)
		{
			// A new wrapper is built on every read, so a change to the project's identifier format
			// shows on the next call.
			m_wrapper = new ModelingElementManagerWrapper(Manager, true, Project.Options.ElementIdentifierFormat);
			string label = string.Empty;
			try
			{
				if (IsStartNode == true)
				{
					object originalValue = this.StartNodeField.GetValue(aintId);
					if(originalValue != null)
					{
						int relatedId = (int)originalValue;
						object relatedValue = GetManager(relatedId).ModelingElementField("Label").GetValue(relatedId);
						label = Wrapper.DisplayLabel(relatedId, (string)relatedValue);
					}
					else
					{
						label = string.Empty;
					}
				}
				else
				{
					object originalValue = this.StopNodeField.GetValue(aintId);
					if(originalValue != null)
					{
						int relatedId = (int)originalValue;
						object relatedValue = GetManager(relatedId).ModelingElementField("Label").GetValue(relatedId);
						label = Wrapper.DisplayLabel(relatedId, (string)relatedValue);

					}
					else
					{
						label = string.Empty;
					}
				}
			}
			catch(Exception e)
			{
				Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Debug2, this,
					"StartStopNodeLabelAndID",e.ToString());
			}

			return label;
		}
		#endregion


		#region Member Variable
    private IModelingElementManager m_manager = null;
		private IField m_fieldStartNodeField = null;
		private IField m_fieldStopNodeField = null;
		private bool m_boolIsStartNode = false;
		private ModelingElementManagerWrapper m_wrapper = null;
		private IProject m_project = null;
		#endregion


    private IModelingElementManager Manager
    {
      get
      {
        return m_manager;
      }
    }

		private ModelingElementManagerWrapper Wrapper
		{
			get
			{
				return m_wrapper;
			}
		}

		private IProject Project
		{
			get
			{
				return m_project;
			}
		}

  }
}
