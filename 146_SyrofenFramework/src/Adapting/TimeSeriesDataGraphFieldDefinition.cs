/*
 * Supplies the values of a time series data field as a graph axis. GetValuesImpl copies the
 * field's dictionary values, in enumeration order, into a double array and drops the keys.
 * GetValues then converts each value in place with
 * NumericConversionHandler.ViewDoubleFromStorageDouble.
 */
using System;
using System.Collections;

using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.Support;


namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// Summary description for TimeSeriesDataGraphFieldDefinition.
	/// </summary>
	public class TimeSeriesDataGraphFieldDefinition : UnitizedGraphFieldDefinitionBase
	{

		public TimeSeriesDataGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IUnitizedField field, NumericFormatter numericFormatter, int timeSeriesId)
			:base(axisType, graphModel, field, numericFormatter)
		{
		}

		public override Array GetValues(IGraphSeriesModel graphSeriesModel)
		{
			Array retVals = GetValuesImpl(graphSeriesModel);
			// This class's GetValuesImpl returns double[], so the object[] branch serves only
			// overrides. Each object element must be a boxed double, or the cast throws
			// InvalidCastException.
			if (retVals is double[])
			{
				double[] retDVals = (double[])retVals;
				for (int i=0;i<retDVals.Length; ++i)
				{
					// Overwrites the array GetValuesImpl just built instead of allocating a new
					// one.
					retDVals[i] = NumericConversionHandler.ViewDoubleFromStorageDouble(retDVals[i]);
				}
			}
			else
			{
				object[] retObjVals = (object[])retVals;
				for (int i=0; i<retObjVals.Length; ++i)
				{
					retObjVals[i] = NumericConversionHandler.ViewDoubleFromStorageDouble((double)retObjVals[i]);
				}
			}
			return retVals;
		}
		protected override Array GetValuesImpl(IGraphSeriesModel graphSeriesModel)
		{
			IDictionary values =  Field.GetValues();
			// Sized to Count. Each value must be a boxed double; a boxed int, for example, throws
			// InvalidCastException on unboxing.
			double[] vals = new double[values.Count];
			
			IDictionaryEnumerator de = values.GetEnumerator();
			int index = 0;
			while (de.MoveNext())
			{
				//Assume Doubles.
				vals[index] = (double)de.Value;
				index++;
			}
			return vals;
		}
	}
}
