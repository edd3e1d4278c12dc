/*
 * Base for results that are solved for one element in one scenario. GetResults stores the element
 * and scenario IDs and makes that scenario active on the data set's scenario manager. It then
 * calls InitializeValues and Solve, and restores the previously active scenario. GetResults does
 * not call InitializeFields, and subclasses look up their fields through the two InitializeField
 * helpers.
 */
using System.Windows.Forms;

using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Calculations.Support.CapacityResults;
using Syrofen.Calculations.Support;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;

using Syrofen.Framework;

namespace Syrofen.Calculations.Support
{
	public abstract class GarvivikResultBase 
	{
		#region Abstract
		protected abstract object Solve();
		protected abstract void InitializeValues();
		protected abstract void InitializeFields();
		#endregion
		

		#region Constructors
		/// <summary>
		/// This constructor leaves the data set and field cache unset, so GetResults and the field
		/// helpers have nothing to work with.
		/// </summary>
		public GarvivikResultBase( )
		{
		}
		public GarvivikResultBase(IDomainDataSet project)
		{
			m_IDomainDataSet = project;
			m_FieldCache = new FieldCache(project.FieldManager);
		}
		#endregion
		
		#region Public
		public virtual object GetResults(int elementID, int scenarioID) 
		{
			m_intElementID = elementID;
			m_intScenarioID = scenarioID;

			// The active scenario is switched so that Solve reads that scenario's data. An
			// exception from InitializeValues or Solve leaves the new scenario active, because the
			// restore is not in a finally block.
			int oldScenarioID =  IDomainDataSet.ScenarioManager.ActiveScenarioID;
			IDomainDataSet.ScenarioManager.ActiveScenarioID = scenarioID;

			InitializeValues();
			
			object result = Solve();

			IDomainDataSet.ScenarioManager.ActiveScenarioID  = oldScenarioID;
			return result;
		}
		#endregion

		#region Protected Properties

		protected IDomainDataSet IDomainDataSet
		{
			get {return m_IDomainDataSet;}
		}

		protected int ElementID
		{
			get
			{
				return m_intElementID;
			}
			set
			{
				m_intElementID = value;
			}
		}

		protected int ScenarioID
		{
			get
			{
				return m_intScenarioID;
			}
			set
			{
				m_intScenarioID = value;
			}
		}

		protected FieldCache FieldCache
		{
			get{return m_FieldCache;}
		}
		#endregion

		#region Protected
		/// <summary>
		/// The field is looked up only while the reference is null, so a field found once is kept
		/// across calls.
		/// </summary>
		protected void InitializeField(ref IDomainElementField field, int elementType, string alternative, string attribute)
		{
			if (field==null)
			{
				field = (IDomainElementField)IDomainDataSet.DomainElementManager(elementType).DomainElementField(attribute, alternative);
			}
			
		}

		/// <summary>
		/// This always looks up the field again, because the result depends on the alternative ID
		/// passed in.
		/// </summary>
		protected void InitializeField(ref IAlternativeField field, int elementType, int altType, string attribute, int altID)
		{
				field = (IAlternativeField)IDomainDataSet.FieldManager.AlternativeField(attribute, altType, elementType, altID);
		}


		#endregion
		
		#region Private Fields
		private int m_intElementID;
		private int m_intScenarioID;

		private FieldCache m_FieldCache;

		private IDomainDataSet m_IDomainDataSet = null;

		#endregion
	}
}
