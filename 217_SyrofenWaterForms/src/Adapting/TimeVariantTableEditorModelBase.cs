/*
 * Base for read-only tables that list time-step elements, tying the table position and scenario id
 * to the active scenario of a shared scenario manager. Rows come from the element list manager by
 * index, and a row's element id is its position. Field definitions start as one read-only unitized
 * definition built from the first supported field. Subclasses call InitializeColumnDefinitions to
 * make a width-10 column for each definition that is not a command.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Water.Forms.Adapting
{
	public abstract class TimeVariantTableEditorModelBase : DisconnectedElementEditorModelBase, ITableEditorModel
	{
		#region Abstract Members

		public abstract System.Collections.IList ReportFieldDefinitions();
		public abstract object[] GraphableFieldNames();
		public abstract IField FieldNamed(string afieldName);
		public abstract string ElementLabel { get; }
		public abstract System.Collections.Hashtable FieldLabelToFieldMap { get; }

		#endregion

		protected System.Collections.ArrayList m_listColumnDefinitions;
		private IScenarioManager m_ScenarioManager;

		#region Constructors

		public TimeVariantTableEditorModelBase(TimeStepElementListManager listManager, string stringName, NumericPresentationManager anpm, IScenarioManager scenarioManager)
			: base(stringName, listManager, anpm)
		{
			m_ScenarioManager = scenarioManager;
		}

		#endregion

		#region IEditorModel Members

		public TimeStepElement GetElementAtPosition(int aposition)
		{
			return (TimeStepElement)ElementAt(aposition);
		}

		#endregion

		#region IReportEditorModel Members

		public string ReportTypeKey
		{
			get { return string.Empty; }
		}

		#endregion

		public override int Position
		{
			get
			{
				// Without a scenario manager the position is always 0. Otherwise it is the index
				// of the active scenario in the manager's elements, and the base value set below
				// is not read here.
				if (m_ScenarioManager == null)
				{
					return 0;
				}
				return m_ScenarioManager.Elements().IndexOf(Scenario);
			}
			set
			{
				base.Position = value;
			}
		}

		public virtual int ScenarioId
		{
			// Reading or writing this changes the active scenario on the shared manager, which
			// also drives Position and Scenario.
			get { return m_ScenarioManager.ActiveScenarioID; }
			set { m_ScenarioManager.ActiveScenarioID = value; }
		}

		protected override void InitializeFieldDefinitions()
		{
			IUnitizedField field = null;
			// Needs at least one supported field, and the first must be an IUnitizedField, or this
			// line throws.
			field = (IUnitizedField)ElementManager.SupportedFields()[0];
			UnitizedFieldDefinition definition = new UnitizedFieldDefinition(this, field);
			definition.ReadOnly = true;
			FieldDefinitions.Add(definition);
		}

		protected virtual void InitializeColumnDefinitions()
		{
			// The capacity counts every definition, even though command definitions are skipped
			// below.
			m_listColumnDefinitions = new System.Collections.ArrayList(FieldDefinitions.Count);
			for (int i = 0; i < FieldDefinitions.Count; i++)
			{
			   if (! (FieldDefinitions[i] is CommandFieldDefinition) )
				{
				   ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[i], 10));
				}
			}
		}

		protected IScenario Scenario
		{
			get { return m_ScenarioManager.Element(ScenarioId) as IScenario; }
		}

		protected IScenarioManager ScenarioManager
		{
			get { return m_ScenarioManager; }
			set { m_ScenarioManager = value; }
		}

		protected override object ElementAt(int aiIndex)
		{
			return ((ElementListManagerBase)ElementManager).ElementAt(aiIndex);
		}

		public bool SupportsRowReordering
		{
			get { return false; }
		}

		public bool SupportsColumnReordering
		{
			get { return true; }
		}

		public virtual string GetRowLabelAt(int aindex) { return null; }

		public virtual bool SupportsSorting
		{
			get { return true; }
		}

		#region IDomainElementEditorModel Members

		public System.Collections.IList ColumnDefinitions
		{
			get
			{
				// The list is created on first access so callers get an empty list before
				// InitializeColumnDefinitions runs; that method then replaces it with a new list.
				if (m_listColumnDefinitions == null)
					m_listColumnDefinitions = new System.Collections.ArrayList();
				return m_listColumnDefinitions;
			}
		}

		public bool SupportsColumnWidthResizing
		{
			get { return true; }
		}

		public bool SupportsColumnLabelEditing
		{
			get { return false; }
		}

		public bool SupportsRowHeightResizing
		{
			get { return true; }
		}

		#endregion

		#region ITableEditorModel Members

		public virtual int ElementIdAt(int aiPosition)
		{
			return aiPosition;
		}

		#endregion

		#region ISupportTemporalData Members

		/// <summary>
		/// Interface backwards compatability.
		/// </summary>
		public int ElementTypeID { get { return 0; } }

		/// <summary>
		/// Interface backwards compatability.
		/// </summary>
		public virtual int ElementId { get { return 0; } }

		#endregion
	}
}
