/*
 * Exposes a read-only, real-typed report field whose value is a count of modeling elements, for
 * summary tables such as project inventories. Subclasses supply the label, the name and the
 * manager to count. The manager is fetched lazily through ModelingElementManager on first use and
 * then cached. GetValueAt ignores its position argument, so every row gets the same count, and
 * writing through SetValueAt always throws.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;


namespace Syrofen.Framework.Windows.Forms.Reporting.EditorModel
{
	#region ProjectInventoryFielDefinitionBase
	/// Name:ProjectInventoryFieldDefinitionBase
	/// 
	/// Description: 
	///		The base field definition class for the elements that manage summary info
	///		such as Water Distribution project inventory 
	///		
	///	Collaborates with: WaterDistributionProjectInventoryFieldDefinition
	///		
	public abstract class ProjectInventoryFieldDefinitionBase :IPositioningFieldDefinition
	{
		/// <summary>
		/// Stores the data set and element type ID for subclasses. No manager is resolved here, so
		/// GetModelingElementManager is not called until a value is first read.
		/// </summary>
		public ProjectInventoryFieldDefinitionBase(IDomainDataSet domainDataSet, int elementTypeID)
		{
			m_domainDataSet=domainDataSet;
			m_intElementTypeID=elementTypeID;
		}

		#region IFieldDefinitionEx Members

		public IChoiceFieldDefinition AsChoiceFieldDefinition()
		{	
			// Null signals that this field offers no choice list.
			return null;
		}
		#endregion

		#region IPositioningFieldDefinition Members
		public string ValidateAt(int aiPosition, object aobject)
		{	
			//assumed done at the IModelingElementModel & ModelingElementManager levels
			return null;
		}
	
		public void SetValueAt(int aiPosition, object aobject)
		{
			// Values are computed counts, so any attempt to write one fails with
			// NotSupportedException.
			throw new System.NotSupportedException("SetValue not supported.");
		}
		
		public bool GetReadOnlyAt(int aiPosition)
		{	 
			//readonly
			return true;
		}
		
		public virtual object GetValueAt(int aiPosition)
		{
			// Only domain managers can be filtered by field value; any other manager falls back to
			// its plain Count.
			if (ModelingElementManager is IDomainElementManager)
			{
				IDomainElementManager domManager= ModelingElementManager as IDomainElementManager;
				IDomainElementType domElementType= domManager.DomainElementType();

				// When the element type passes SupportsAlternativeType(3,true), only elements
				// whose HMIActiveTopologyIsActive field equals true are counted. For example, 10
				// elements with 7 active yield 7. Otherwise all elements are counted.
				if (domElementType.SupportsAlternativeType(3,true) )
				{
					IField field= domManager.DomainElementField("HMIActiveTopologyIsActive","HMIActiveTopology");
					FilterContextCollection fcc= new FilterContextCollection();	
					fcc.Add(field,ComparisonOperator.EqualTo,true);
					// The selected ID collection is disposed by the using block after its Count is
					// read.
					using(IHmIDDelayedCollection hmIdc =  domManager.SelectElementIDs(new SortContextCollection(), fcc))
					{
						return hmIdc.Count;
					}
				}
				else
				{
					return ModelingElementManager.Count;
				}
			}
			else
			{
				return ModelingElementManager.Count;
			}
		}
		#endregion


		#region IDisposable Members

		public void Dispose()
		{
			// Dropping the cached manager means a later ModelingElementManager access calls
			// GetModelingElementManager again rather than failing.
			m_manager = null;
		}

		#endregion

		#region IFieldDefinitionEx Members
		public string Notes
		{
			get	{ return string.Empty; }
		}

		public CommandItemCollection ExtraEditCommands
		{
			// A new, empty command collection is returned on every read.
			get{return new CommandItemCollection();}
		}
		#endregion
		#region Properties, Abstract Members and Protected collaborators
		protected IDomainDataSet DomainDataSet
		{
			get{return m_domainDataSet;}
		}

		protected int ElementTypeID
		{
			get{return m_intElementTypeID;}
		}
		#region IFieldDefinition
		public object DefaultValue
		{
			get { return 0; }
		}
		#endregion

		#region IFieldDefinition
		public FieldDataType FieldDataType
		{
			get{ return FieldDataType.Real; }
		}
		#endregion
		#region IFieldDefinition
		public string Category
		{
			get{return string.Empty;}
		}
		#endregion
		protected IModelingElementManager ModelingElementManager
		{
			get
			{
				// Lazy fetch: the first read, or the first read after Dispose, calls the subclass
				// factory and caches its result.
				if (m_manager==null)
				{
					m_manager=GetModelingElementManager();
				}
				return m_manager;
			}
		}
		protected abstract IModelingElementManager GetModelingElementManager();
		public abstract string Label
		{
			get;
		}
		public abstract string Name
		{
			get;
		}
		#endregion

		#region Data Members
		private IDomainDataSet m_domainDataSet;
		private int m_intElementTypeID;
		private IModelingElementManager m_manager;
		#endregion
	}
	#endregion

}
