/*
 * Abstract base for energy cost summary tables: a read-only table model over the elements of the
 * given manager, with Id and Label fields first and result fields added by derived overrides. The
 * constructor stores the application model and the project's scenario manager, then builds the
 * field definitions and, from them, the column definitions. A derived InitializeFieldDefinitions
 * therefore runs before the derived constructor body. Position comes from where ScenarioId sits
 * among the scenario manager's Ids, and setting ScenarioId raises a position change.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Water.Forms.Application;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
	public abstract class EnergyCostsNonTimeVariantTableEditorModelBase : SelectableDomainElementTableEditorModelBase, ITableEditorModel, IReportEditorModel
	{
		#region Fields
		protected ArrayList m_listColumnDefinitions;
		IScenarioManager m_ScenarioManager;
		int m_ScenarioId;
		Syrofen.Support.Support.HmIDCollection m_scenarios;
		IApplicationModel m_AppModel;
		#endregion


		#region Construction

		public EnergyCostsNonTimeVariantTableEditorModelBase(string aname, int elementTypeID, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject project, IApplicationModel appModel) : base(aname, elementTypeID, amanager, anpm, achannel, aundomanager, project)
		{
			m_AppModel = appModel;
			// Taken from the project, not from the manager argument. Both assignments must come
			// before the virtual field setup below, since derived overrides check ScenarioManager.
			m_ScenarioManager = project.ScenarioManager;

			InitializeFieldDefinitions();
			// Runs after field setup so that every field, including those a derived override adds,
			// gets a column.
			InitializeColumnDefinitions();
		}

		#endregion // Construction

		#region ITableEditorModel members
		public abstract System.Collections.IList ReportFieldDefinitions();
        public abstract string ElementLabel { get; }

        public virtual string GetRowLabelAt(int aindex)
        {
            return null;
        }

        public override bool AllowEdit
        {
            get { return false; }
        }

        public string ReportTypeKey { get { return string.Empty; } }

		public override int Position
		{
			get
			{
				if (m_ScenarioManager == null) return 0;
				// The Id collection is fetched on the first read and reused on later reads.
				if (m_scenarios == null) m_scenarios = m_ScenarioManager.ElementIDs();

				int i = m_scenarios.IndexOf(ScenarioId);
				return i;
			}
			// Assignments are ignored; the position changes only through ScenarioId.
			set
			{
				// set nothing
			}
		}

		public int ScenarioId
		{
			get {	return m_ScenarioId;	}
			set 
			{ 
				m_ScenarioId = value;
				// Listeners are notified after the new Id is stored, so a handler reading Position
				// sees the new index.
				OnPositionChanged(0);
			}	
		}

		public override bool AllowNew
		{
			get { return false; }
		}
		public override bool AllowRemove
		{
			get {return false;}
		}
		public virtual bool SupportsRowReordering
		{
			get {return false;}
		}
		public virtual bool SupportsColumnReordering
		{
			get {return true;}
		}
		public virtual bool SupportsSorting
		{
			get {return true;}
		}
		public virtual System.Collections.IList ColumnDefinitions
		{
			get {return m_listColumnDefinitions;}
		}
		public virtual bool SupportsColumnWidthResizing
		{
			get {return true;}
		}
		public virtual bool SupportsColumnLabelEditing
		{
			get {return false;}
		}
		public virtual bool SupportsRowHeightResizing
		{
			get {return false;}
		}
		#endregion

		protected Syrofen.Water.Forms.Application.IWaterApplicationModel WaterApplicationModel
		{
			get { return (IWaterApplicationModel)m_AppModel; }
		}
		#region Helpers
		override protected void InitializeFieldDefinitions()
		{
			FieldDefinitions.Add(FieldDefinitionFactory.NewIdFieldDefinition(this, Manager ));
			// At this point the label definition is the last one added, which lets the next
			// statement mark it read-only by index.
			FieldDefinitions.Add(FieldDefinitionFactory.NewLabelFieldDefinition(this, Manager) );
			((Syrofen.Framework.Adapting.DomainFieldDefinition)(FieldDefinitions[FieldDefinitions.Count-1] )).ReadOnly = true;
		}
		
		/// <summary>
		/// Defines the order in which fields should appear in the table.
		/// </summary>
		protected virtual void InitializeColumnDefinitions()
		{
			// Id gets width 10 and every later field gets 15, skipping command fields. Example:
			// Id, Label and six result fields make eight columns, one at 10 and seven at 15.
			m_listColumnDefinitions = new ArrayList(FieldDefinitions.Count);
			ApplyColumnDefinition(0, 10); // Id Column
			for (int i = 1; i < FieldDefinitions.Count; i++) ApplyColumnDefinition(i, 15);
		}		

		#endregion	// Helpers

		private void ApplyColumnDefinition(int index, int columnWidth)
		{
			// A command field definition gets no column, so column indexes can differ from field
			// indexes.
			if (!(FieldDefinitions[index] is CommandFieldDefinition))
				ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[index], columnWidth));
		}

		/// <summary>
		/// The element manager the summary tables read their result fields from: the manager handed
		/// to the constructor, as a domain element manager.
		/// </summary>
		protected new IDomainElementManager Manager
		{
			get { return (IDomainElementManager)base.Manager; }
		}

		protected IScenarioManager ScenarioManager
		{
			get { return m_ScenarioManager; }
		}

		protected IScenario Scenario
		{
			get { return (IScenario)ScenarioManager.Element(ScenarioId); }
		}

		protected WaterEditorModelFactory EditorModelFactory
		{
			// Both factory properties cast AppModel to GraphicalApplicationModel and throw
			// InvalidCastException if it is another kind.
			get { return (WaterEditorModelFactory)((GraphicalApplicationModel)AppModel).EditorModelFactory; }
		}
		protected WaterEditorFormModelFactory FormModelFactory
		{
			get 
			{ 
				GraphicalApplicationModel applicationModel = (GraphicalApplicationModel)AppModel;
				return (WaterEditorFormModelFactory)applicationModel.EditorFormModelFactory;
			}
		}
		protected IApplicationModel AppModel
		{
			get	{ return m_AppModel; }
		}

		#region Private Helpers
		/// <summary>
		/// Passes the enum's integer value to the project's domain data set to get the matching
		/// support element manager.
		/// </summary>
		protected ISupportElementManager GetMangerForType(SupportElementType supportType)
		{
			return Project.DomainDataSet.SupportElementManager((int) supportType);
		}
		#endregion
	}
}
