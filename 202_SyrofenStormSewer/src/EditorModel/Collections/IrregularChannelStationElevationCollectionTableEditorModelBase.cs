namespace Syrofen.StormSewer.EditorModel.Collections
{
	using System;
	using System.Windows.Forms;

	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects;
	using Syrofen.Domain.StormSewer;
	using Syrofen.Framework;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.EditorModel;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Support;
	using Syrofen.Support.Support;
	
	/// <summary>
	/// Base for station–elevation tables of an irregular channel; subclasses supply the station and
	/// elevation field names and may add a roughness column chosen by the friction method.
	/// </summary>
	public abstract class IrregularChannelStationElevationCollectionTableEditorModelBase : SelectableCollectionElementTableEditorModelBase
	{
		private GenericCollectionGraphModel m_graphmodel;
		private IBindingFieldDefinition m_bindingFieldDefinitionRoughnessType;
		private IDomainApplicationModel m_DomainApplicationModel;

		protected abstract string StationFieldName { get; }
		protected abstract string ElevationFieldName { get; }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="aicflm">The CollectionFieldListManager.</param>
		/// <param name="stringName">The name of the Table Model.</param>
		/// <param name="anpm"><see cref="NumericPresentationManager"/>The NumericPresentationManager.</param>
		public IrregularChannelStationElevationCollectionTableEditorModelBase(ICollectionFieldListManager aicflm, string stringName,
			NumericPresentationManager anpm,
			IDomainApplicationModel domainApplicationModel,
			IBindingFieldDefinition abindingFieldDefinitionRoughness) : base(aicflm, stringName, anpm)
		{
			m_DomainApplicationModel = domainApplicationModel;
			m_bindingFieldDefinitionRoughnessType = abindingFieldDefinitionRoughness;

			// Runs from the base constructor, before any subclass constructor body, so an override
			// must not depend on subclass fields that are not yet set. The base version does
			// nothing.
			InitializeRoughnessColumnDefinitions();
		}

		/// <summary>
		/// Unlike the inlet curve model, this keeps the cached graph model across calls and only
		/// replaces its definitions and its single series.
		/// </summary>
		public override IGraphModel GraphModel()
		{
			NewGenericCollectionGraphModel().GraphFieldDefinitions = GraphFieldDefinitions();
			NewGenericCollectionGraphModel().GraphSeriesModels.Clear();
			if (NewGenericCollectionGraphModel().GraphSeriesModels.Count == 0) { NewGenericCollectionGraphModel().GraphSeriesModels.Add(new GraphSeriesModel(1, Label, ChartType.Line, NewGenericCollectionGraphModel().GraphFieldDefinitions)); }

			return NewGenericCollectionGraphModel();
		}

		public override string GetTabularReportDisplayValue()
		{
			return Syrofen.Support.Support.TextManager.Current["CollectionMoreItems", Count.ToString()];
		}

		#region Properties
		/// <summary>
		/// Gets whether column label editing supported or not.
		/// </summary>
		public override bool SupportsColumnLabelEditing { get { return false; } }

		/// <summary>
		/// Gets whether column reordering is supported or not.
		/// </summary>
		public override bool SupportsColumnReordering { get { return false; } }

		/// <summary>
		/// Gets whether column width resizing is supported or not.
		/// </summary>
		public override bool SupportsColumnWidthResizing { get { return true; } }

		/// <summary>
		/// Gets whether row height resizing support is supported or not.
		/// </summary>
		public override bool SupportsRowHeightResizing { get { return true; } }

		/// <summary>
		/// Gets Whether row reordering is supported or not.
		/// </summary>
		public override bool SupportsRowReordering { get { return false; } }

		/// <summary>
		/// Gets whether sorting is supported or not.
		/// </summary>
		public override bool SupportsSorting { get { return false; } }

		/// <summary>
		/// Gets whether new value can be added or not.
		/// </summary>
		public override bool AllowNew { get { return true; } }

		/// <summary>
		/// Gets whether editing is allowed or not.
		/// </summary>
		public override bool AllowEdit { get { return true; } }

		/// <summary>
		/// Gets whether remove column is allowed or not.
		/// </summary>
		public override bool AllowRemove { get { return true; } }

		/// <summary>
		/// Gets whether inserting column is allowed or not.
		/// </summary>
		public override bool AllowInsert { get { return true; } }
		#endregion

		public int RoughnessType
		{
			get
			{
				// With no roughness binding, or with a value that is not an int, this falls back
				// to Manning's n.
				if (m_bindingFieldDefinitionRoughnessType == null) return (int)FrictionMethodTypeEnum.Manning;

				object oValue = m_bindingFieldDefinitionRoughnessType.Value;
				if (oValue == null || !(oValue is System.Int32)) return (int)FrictionMethodTypeEnum.Manning;

				return (int)oValue;
			}
		}

		public string RoughnessColumnName
		{
			get { return GetRoughnessColumnName(); }
		}

		/// <summary>
		/// Only the GVF engines read the friction method from the calculation options; every other
		/// active engine keeps the Manning's n default.
		/// </summary>
		protected virtual int GetFrictionMethodValueForSelectedSolver()
		{
			int currentScenarioID = this.DomainDataSet.ScenarioManager.ActiveScenarioID;
			string numericalEngineName = ((CompositeNumericalEngineBase)this.DomainDataSet.NumericalEngine("IxsalioProductEngine")).GetActiveNumericalEngine(currentScenarioID).NumericalEngineTypeName;
			IScenario activeScenario = (IScenario)this.DomainDataSet.ScenarioManager.Element(currentScenarioID);

			IField methodField = null;
			int calcOptionsID = activeScenario.CalculationOptionsID("IxsalioProductEngine");
			int FrictionMethodType = (int)FrictionMethodTypeEnum.Manning;

			switch (numericalEngineName)
			{
				case "GVFEngine":
				case "GVFPressureEngine":
				{
					methodField = this.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("HmFrictionMethod");
					// Assumes the calculation option value is a boxed int; any other type throws
					// an InvalidCastException here.
					FrictionMethodType = (int)methodField.GetValue(calcOptionsID);
					break;
				}
			}

			return FrictionMethodType;
		}

		protected virtual void InitializeRoughnessColumnDefinitions()
		{
		}

		/// <summary>
		/// Initializes the column definitions.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(StationFieldName),12));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(ElevationFieldName),12));
			// Run from the base constructor too, before this class's constructor has kept the
			// application model the roughness column is chosen by: then the constructor adds it.
			if (m_DomainApplicationModel != null)
			{
				InitializeRoughnessColumnDefinitions();
			}
		}

		protected IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			IGraphFieldDefinition[] defs = new IGraphFieldDefinition[2];

			defs[0] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis,
				NewGenericCollectionGraphModel(),
				(IUnitizedField)CollectionFieldListManager.Field(ElevationFieldName),
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GradeNumericFormatter)]);
			((FieldDefinitionBase)defs[0]).Label = Syrofen.Support.Support.TextManager.Current["graphAxisLabelElevation"];
			defs[1] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis,
				NewGenericCollectionGraphModel(),
				(IUnitizedField)CollectionFieldListManager.Field(StationFieldName),
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PlatStationNumericFormatter)]);
			((FieldDefinitionBase)defs[1]).Label = Syrofen.Support.Support.TextManager.Current["graphAxisLabelStation"];

			return defs;
		}

		protected GenericCollectionGraphModel NewGenericCollectionGraphModel()
		{
			if (m_graphmodel == null) { m_graphmodel = new GenericCollectionGraphModel(NumericPresentationManager, true); }

			return m_graphmodel; }

		/// <summary>
		/// Requires a current project that implements IDomainProject; otherwise the cast fails.
		/// </summary>
		protected IDomainDataSet DomainDataSet
		{
			get { return ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet; }
		}

		protected virtual string DarcyWeisbachFieldName
		{
			get { return "IrregularChannelCollection_DarcyWeisbachE"; }
		}

		protected virtual string HazenWilliamsFieldName
		{
			get { return "IrregularChannelCollection_HazenWilliamsC"; }
		}

		protected virtual string ManningsNFieldName
		{
			get { return "IrregularChannelCollection_ManningsN"; }
		}

		protected virtual string KuttersNFieldName
		{
			get { return "IrregularChannelCollection_KuttersN"; }
		}

		protected IDomainApplicationModel DomainApplicationModel
		{
			get { return m_DomainApplicationModel; }
		}

		/// <summary>
		/// Any friction method without its own case, Manning's included, uses the Manning's n
		/// column.
		/// </summary>
		private string GetRoughnessColumnName()
		{
			switch ((FrictionMethodTypeEnum)GetFrictionMethodValueForSelectedSolver())
			{
				case FrictionMethodTypeEnum.DarcyWeisbach:
					return DarcyWeisbachFieldName;
				case FrictionMethodTypeEnum.HazenWilliams:
					return HazenWilliamsFieldName;
				case FrictionMethodTypeEnum.Kutter:
					return KuttersNFieldName;
				default:
					return ManningsNFieldName;
			}
		}
	}
}
