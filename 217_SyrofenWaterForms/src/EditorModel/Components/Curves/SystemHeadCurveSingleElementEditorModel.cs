/*
 * Editor model for a system head curve element. It builds field definitions bound to the element's
 * attributes, including a pick-only element ID choice list. It chooses which fields appear in
 * reports and proposes a nominal maximum flow from the selected pump's definition. Flow is stored
 * in GPM and heads in feet, through attribute definitions created by the private factory methods.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.Support.Components.Curves;
using System.Collections.Generic;
using Syrofen.Framework.Application;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
	public class SystemHeadCurveSingleElementEditorModel : GeneralCurveSingleElementEditorModelBase
	{
		/// <summary>
		/// Element type ID used to get the pump domain element manager when reading a pump's
		/// definition ID.
		/// </summary>
		private const int PumpElementTypeID = 68;

		public SystemHeadCurveSingleElementEditorModel(NumericPresentationManager npm, object element, IDomainDataSet domainDataSet, IProject project)
			: base("SystemHeadCurveSingleElementEditorModel", npm, element, domainDataSet, project)
		{
		}

		/// <summary>
		/// Minimum and maximum head appear in the report only when SpecifyVerticalAxisLimits is
		/// true. The test reads the value of the definition added just before it, so that Add must
		/// stay directly above the check.
		/// </summary>
		public override IList ReportFieldDefinitions()
		{
			IList reportItems = new ArrayList();

			reportItems.Add(FieldDefinitionNamed("Label"));
			reportItems.Add(FieldDefinitionNamed("ElementId"));
			reportItems.Add(FieldDefinitionNamed("MaximumFlow"));
			reportItems.Add(FieldDefinitionNamed("NumberOfIntervals"));
			reportItems.Add(FieldDefinitionNamed("SpecifyVerticalAxisLimits"));
			if ((bool)((IBindingFieldDefinition)reportItems[reportItems.Count - 1]).Value)
			{
				reportItems.Add(FieldDefinitionNamed("MinimumSystemHead"));
				reportItems.Add(FieldDefinitionNamed("MaximumSystemHead"));
			}
			reportItems.Add(FieldDefinitionNamed("GraphVariableSpeedPumpCurves"));

			return reportItems;
		}

		/// <summary>
		/// Returns a default of 1000 (the same value as MaximumFlow's attribute definition) when
		/// the pump has no positive definition ID. Otherwise it returns the definition's maximum
		/// best-efficiency-point flow.
		/// </summary>
		public override double ComputeNominalFlow(int id)
		{
			//Get user display unit
			IUnitizedFieldDefinition fieldDef = (IUnitizedFieldDefinition)FieldDefinitionNamed("MaximumFlow");
			Unit nominalUnit = fieldDef.DisplayUnit;

			PumpDefinitionGraphModel pumpPlot = new PumpDefinitionGraphModel(DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager), NumericPresentationManager, true);
			IDomainElementManager physicalPumpDEM = DomainDataSet.DomainElementManager(PumpElementTypeID);
			IField pumpDefinitionIDField = physicalPumpDEM.DomainElementField("Physical_PumpDefinitionID", "Physical");
			object pumpDefinitionID = pumpDefinitionIDField.GetValue(id);

			if (pumpDefinitionID is Int32 && (Int32)pumpDefinitionID > 0)
			{
				double maxBEPFlow = pumpPlot.ComputeMaximumBEPFlow((int)pumpDefinitionID);
				// The computed flow is treated as CFS and converted to GPM, the unit MaximumFlow's
				// attribute definition uses.
				return Unit.GPM.ConvertFrom(maxBEPFlow, Unit.CFS);
			}
			else
			{
				return 1000;
			}
		}

		#region Overridden properties

		public override string ElementLabel
		{
			get
			{
				return TextManager.Current["SystemHeadCurveReportLabel", ((GeneralCurveElementBase)Element).Label];
			}
		}

		protected override string[] ElementProperties
		{
			get
			{
				return new string[]{"ElementId",
									"MaximumFlow",
									"NumberOfIntervals",
									"SpecifyVerticalAxisLimits",
									"MaximumSystemHead",
									"MinimumSystemHead"};
			}
		}

		/// <summary>
		/// True for every instance of this model, so nominal flow computation is always offered.
		/// </summary>
		public override bool ShouldComputeNominalFlow
		{
			get
			{
				return true;
			}
		}

		#endregion

		/// <summary>
		/// Definitions are looked up later by name through FieldDefinitionNamed, so each
		/// ObjectAttributeModel's name must match the strings used in ReportFieldDefinitions and
		/// ElementProperties.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IField field = null;

			field = new ObjectAttributeModel(NewLabelAttributeDefinition(), Element, "Label");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

			field = new ObjectAttributeModel(NewElementIdAttributeDefinition(), Element, "ElementId");
			// The choice list shows each entry's Key and stores its Value; choices come from
			// GetElementLabel. PickOnly limits input to listed entries. The extra edit command
			// runs SelectPump.
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";

			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetElementLabel);
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["SelectHydrant"], new SimpleCommand(new CommandDelegate(SelectPump))));

			field = new ObjectAttributeModel(NewMaximumFlowAttributeDefinition(), Element, "MaximumFlow");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

			field = new ObjectAttributeModel(NewIntervalsAttributeDefinition(), Element, "NumberOfIntervals");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

			field = new ObjectAttributeModel(NewSpecifyVerticalAxisLimitsAttributeDefinition(), Element, "SpecifyVerticalAxisLimits");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

			field = new ObjectAttributeModel(NewMinimumSystemHeadAttributeDefinition(), Element, "MinimumSystemHead");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

			field = new ObjectAttributeModel(NewMaximumSystemHeadAttributeDefinition(), Element, "MaximumSystemHead");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

			field = new ObjectAttributeModel(NewGraphVariableSpeedPumpCurvesAttributeDefinition(), Element, "GraphVariableSpeedPumpCurves");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
		}

		protected override string ElementIdLabelKey
		{
			get
			{
				return "SystemHeadCurveElementId";
			}
		}

		/// <summary>
		/// The attribute factories differ only in name, type, formatter, unit, label key and
		/// trailing value. Flow uses GPM, both head limits use feet with trailing values 1000.0 and
		/// 0.0, and the boolean options use no unit with false.
		/// </summary>
		private IAttributeDefinition NewMaximumFlowAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition("MaximumFlow", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow), Unit.GPM, ChoiceValidaterFactory.Current.None(), "SystemHeadCurveMaximumFlow", TextManager.Current["GeneralCurveInputCategory"], null, 1000.0);
		}

		private IAttributeDefinition NewMaximumSystemHeadAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition("MaximumSystemHead", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SystemHeadNumericDisplayFormatter), Unit.Feet, ChoiceValidaterFactory.Current.None(), "SystemHeadCurveMaximumSystemHead", TextManager.Current["GeneralCurveInputCategory"], null, 1000.0);
		}

		private IAttributeDefinition NewMinimumSystemHeadAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition("MinimumSystemHead", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SystemHeadNumericDisplayFormatter), Unit.Feet, ChoiceValidaterFactory.Current.None(), "SystemHeadCurveMinimumSystemHead", TextManager.Current["GeneralCurveInputCategory"], null, 0.0);
		}

		private IAttributeDefinition NewSpecifyVerticalAxisLimitsAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition("SpecifyVerticalAxisLimits", typeof(bool), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Boolean), Unit.None, ChoiceValidaterFactory.Current.None(), "SystemHeadCurveSpecifyVerticalAxisLimits", TextManager.Current["GeneralCurveInputCategory"], null, false);
		}

		private IAttributeDefinition NewGraphVariableSpeedPumpCurvesAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition("GraphVariableSpeedPumpCurves", typeof(bool), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "SystemHeadCurveGraphVariableSpeedPumpCurves", TextManager.Current["GeneralCurveInputCategory"], null, false);
		}

		private void SelectPump()
		{
		}
	}
}
