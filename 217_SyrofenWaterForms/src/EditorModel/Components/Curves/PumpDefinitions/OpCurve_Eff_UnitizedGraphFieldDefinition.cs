/*
 * Supplies pump efficiency curve data to a graph through two field definitions. The first reads an
 * array from its field, choosing the source by the field's name, and converts each value from
 * storage units to view units. The second builds one list of values for each time step, converting
 * each value from the field's storage unit through the numeric formatter.
 */
using System;
using System.Collections;

using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions
{
	/// <summary>
	/// Summary description for EfficiencyCurveUnitizedGraphFieldDefinition.
	/// </summary>
	public class EfficiencyCurveUnitizedGraphFieldDefinition : UnitizedGraphFieldDefinitionBase
	{
		#region Public Methods
		
		public EfficiencyCurveUnitizedGraphFieldDefinition(
			AxisType axisType,
			IGraphModel graphModel,
			Syrofen.Domain.IUnitizedField unitizedField, 
			NumericFormatter formatter) : base(axisType, graphModel, unitizedField, formatter) { }

		
		/// <summary>
		/// Returns a new array of view-unit values and leaves the raw array untouched. The cast to
		/// double[] relies on GetValuesImpl always returning a double array.
		/// </summary>
		public override Array GetValues(IGraphSeriesModel graphSeriesModel)
		{
			Array rawValues = this.GetValuesImpl(graphSeriesModel);

			double[] displayValues = new double[rawValues.Length];
			for (int i = 0; i < displayValues.Length; i++)
			{
				displayValues[i] = NumericConversionHandler.ViewDoubleFromStorageDouble(((double[])rawValues)[i]);
			}

			return displayValues;
		}

		
		
		#endregion Public Methods

		#region Protected Methods

		protected override Array GetValuesImpl(IGraphSeriesModel graphSeriesModel)
		{
			double[] values = null;

			// The two named cases cast Field to a concrete type, so a field with either name must
			// be of the matching type.
			switch(Field.Name)
			{
				case "EfficiencyGraphField" :
					values = ((EfficiencyGraphField)Field).GetEfficiency();
					break;
				case "EfficiencyFlowGraphField" :
					values = ((EfficiencyFlowGraphField)Field).GetFlow();
					break;
				default :
					// Any other field must return an IHmIDToDoubleDictionary. Its values are
					// copied in enumerator order, and the IDs are dropped.
					Syrofen.Support.Support.IHmIDToDoubleDictionary valuesDict = (Syrofen.Support.Support.IHmIDToDoubleDictionary)Field.GetValues();
					values = new double[valuesDict.Count];
					Syrofen.Support.Support.IHmIDToDoubleDictionaryEnumerator dictionaryEnumerator = valuesDict.GetEnumerator();
					for(int i=0; dictionaryEnumerator.MoveNext(); i++)
						values[i] = dictionaryEnumerator.DoubleValue;
					break;
			}

			return values;
		}
		
		#endregion Protected Methods
	}
	
	public class PumpCurveEfficiencyUnitizedGraphFieldDefinition : CurvePlotUnitizedGraphFieldDefinitionBase
	{
		public PumpCurveEfficiencyUnitizedGraphFieldDefinition(
			AxisType axisType,
			IGraphModel graphModel,
			IPumpCurveEfficiencyGraphField graphField, 
			NumericFormatter formatter) : base(axisType, graphModel, graphField, formatter) { }

		/// <summary>
		/// Index i of the result holds the values for time step i. Every value is converted using
		/// the unit at the field's StorageUnitIndex.
		/// </summary>
		public override IList[] GetValuesAtEachTimeStep()
		{
			IList[] values = new IList[this.GraphField.Count];

			for(int i=0; i<GraphField.Count; i++)
			{
				double[] rawValues = this.GraphField.GetValuesAtTimeStep(i);
				values[i] = new ArrayList(rawValues.Length);

				for(int j=0; j<rawValues.Length; j++)
					values[i].Add(this.NumericFormatter.DoubleFromDoubleUnit(
						rawValues[j], UnitConversionManager.Current.UnitAt(this.GraphField.StorageUnitIndex)));
			}

			return values;
		}

		private IPumpCurveEfficiencyGraphField GraphField
		{
			get {return (IPumpCurveEfficiencyGraphField) this.UnitizedField;}
		}
	}
}
