/*
 * Adapts data fields to graph axes. GraphFieldDefinitionBase wraps an IField together with an axis
 * type and graph model, and rejects the row-based get and set of ordinary field definitions, so
 * graphs call GetValues or GetValueAt with a series model instead.
 * UnitizedGraphFieldDefinitionBase converts stored doubles into display values through a
 * NumericConversionHandler built from the field's storage unit and a formatter. SCADA series are
 * skipped by that conversion unless the field is named "Time". The result time-variant subclasses
 * fetch each item's values over time for the series' scenario and fall back to a flat two-point
 * series when no results exist.
 */
using System;
using System.Collections;

using Syrofen.Framework.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain;

namespace Syrofen.Framework.Adapting
{   
    /// <summary>
    /// The axis type, graph model and field are fixed at construction, while AxisType and Inverted
    /// can also be set afterwards.
    /// </summary>
    public abstract class GraphFieldDefinitionBase: FieldDefinitionBase, IGraphFieldDefinition
	{
		#region IGraphFieldDefinition
        private AxisType m_axisType; 
        public AxisType AxisType
        {
            get { return m_axisType; }
            set { m_axisType = value; }
        }
       
        private IGraphModel m_graphModel;

		protected IField m_field;
        public abstract Array GetValues(IGraphSeriesModel graphSeriesModel);

        /// <summary>
        /// The name comes from the wrapped field, so the "Time" comparisons below test the field's
        /// own name.
        /// </summary>
        public override string Name { get { return Field.Name; } }
		
		#region Adapting IFieldDefinition
        /// <summary>
        /// Graph fields are read-only and have no row position, so the single-argument accessors
        /// always throw.
        /// </summary>
        public override void SetValueAt(int aposition, object avalue)
		{ 
			throw new NotSupportedException(); 
		}
		public override FieldDataType FieldDataType { get { return Field.FieldDataType; } }
		public override object GetValueAt(int aposition)
		{ 
			throw new NotSupportedException(); 
		}
		#endregion
        /// <summary>
        /// The base class throws; the unitized subclass overrides this to format a value for a
        /// series.
        /// </summary>
        public virtual object GetValueAt(int position, IGraphSeriesModel graphSeriesModel)
		{
			throw new NotSupportedException();
		}

		#endregion IGraphFieldDefinition

		/// <summary>
		/// Passes null as the editor model, because graph fields are tied to a graph model instead.
		/// </summary>
		public GraphFieldDefinitionBase(AxisType axisType, 
			IGraphModel graphModel, 
			IField field) : base(null)
		{
			m_axisType = axisType;
			m_graphModel = graphModel;
			m_field = field;
		}
        private bool m_boolInverted;

        public bool Inverted
        {
            get { return m_boolInverted; }
            set { m_boolInverted = value; }
        }

		public int FieldId
		{
			get{ return m_field.Id; }
		}

        public bool IsTimeVariant 
        { 
            get { return Field is IResultTimeVariantField; } 
        }
        /// <summary>
        /// First calls DML to get the values of the field.  Then it uses
        /// public interfaces only to put them in an Array.  In this way, the
        /// old DML function is not changed or affected by the drawing classes.
        /// It's just been reinvented signatures- wise
        /// </summary>
        protected virtual Array GetValuesImpl(IGraphSeriesModel graphSeriesModel)
		{
			// Copies the dictionary's values into an object array in enumeration order and
			// discards the keys; the series argument is unused here.
			IDictionary loValues = Field.GetValues();
			IDictionaryEnumerator loIde = loValues.GetEnumerator();
			object[] loParallelArray = new Object[loValues.Count];
			int liValueCount = 0;
			while (loIde.MoveNext())
			{
				loParallelArray[liValueCount++] = loIde.Value;
			}
			return loParallelArray;
		}

		protected IField Field
		{
			get{ return m_field; }
		}

		protected IGraphModel GraphModel
		{
			get{ return m_graphModel; }
		}

		protected override string DefaultLabel {get { return Field.Label; }}
	}



	/// <summary>
	/// This class is identical to GraphFieldDefinitionBase, ecept it has a user-definable NumericFormatter.  This is used
	/// for types of graphs that have custom axis with custom numeric presentation
	/// </summary>
	public abstract class UnitizedGraphFieldDefinitionBase : GraphFieldDefinitionBase,
		IUnitizedFieldDefinition
	{
		#region IGraphFieldDefinition
        /// <summary>
        /// Converts the array in place from storage to view values. A double[] is handled directly,
        /// and any other array is cast to object[], with each element unboxed as a double.
        /// </summary>
        public override Array GetValues(IGraphSeriesModel graphSeriesModel)
		{
            Array loValues = GetValuesImpl(graphSeriesModel);

            // SCADA series already hold display values, so only their "Time" field is converted.
            if ((graphSeriesModel is ISCADAGraphSeriesModel) && this.Name != "Time")
            {
                return loValues; //No unit convertion necessary
            }

			if (loValues is double[])
			{
				double[] ldblValues = (double[]) loValues;
				for (int i = 0; i<ldblValues.Length; i++)
				{
					ldblValues[i] = NumericConversionHandler.ViewDoubleFromStorageDouble(ldblValues[i]);
				}
			}
			else
			{
				object[] loObjects = (object[]) loValues;
				for (int i = 0; i<loObjects.Length; i++)
				{
					loObjects[i] = NumericConversionHandler.ViewDoubleFromStorageDouble((double) loObjects[i]);
				}
			}
			return loValues;
		}
        /// <summary>
        /// NaN becomes the short "not available" text. A SCADA series with an AtField is formatted
        /// with that series' own formatter and display unit, while one without an AtField returns
        /// the raw double.
        /// </summary>
        public override object GetValueAt(int position, IGraphSeriesModel graphSeriesModel)
		{
            object loValue = GetValueAtImpl(position, graphSeriesModel);
			if (loValue is double)
			{
				if (double.IsNaN((double) loValue))
				{
					return TextManager.Current["notAvailable_short"];
				}

                //Unit conversion shouldn't happen if this field is for a SCADA DAT file.
                if ((graphSeriesModel is ISCADAGraphSeriesModel) && this.Name != "Time")
                {
                    if (((ISCADAGraphSeriesModel)graphSeriesModel).AtField != null)
                    {
                        NumericFormatter loFormatter = ((ISCADAGraphSeriesModel)graphSeriesModel).Formatter;
                        NumericConversionHandler loConversionHandler = new NumericConversionHandler(loFormatter.DisplayUnit, loFormatter);
                        return loConversionHandler.ViewStringFromStorageDouble((double)loValue);
                    }
                    else
                        return loValue;
                }
                return NumericConversionHandler.ViewStringFromStorageDouble((double) loValue);
			}
			else
			{
				try
				{

					if (loValue.ToString() == TextManager.Current["notAvailable_short"])
					{
						return TextManager.Current["notAvailable_short"];
					}

					double ldbl = Convert.ToDouble(loValue);
					
					return NumericConversionHandler.ViewStringFromStorageDouble(ldbl);
				}
				catch
				{
					return TextManager.Current["notAvailable_short"];
				}
			}
		}

		/// <summary>
		/// Converts from the field's storage unit to the display unit of the formatter given to the
		/// constructor.
		/// </summary>
		protected NumericConversionHandler NumericConversionHandler { get { return numericConversionHandler; } }
		private NumericConversionHandler numericConversionHandler;
		protected NumericFormatter NumericFormatter { get { return NumericConversionHandler.Formatter; } }
		public Unit DisplayUnit { get { return NumericFormatter.DisplayUnit; } }
		public string DisplayUnitLabel { get { return DisplayUnit.Label; } }
		protected IUnitizedField UnitizedField { get { return (IUnitizedField) Field; } }

		public NumericFormatterEditorModel NumericFormatterEditorModel()
		{
			string lsName;
			lsName = NumericFormatter.Name;

			return FrameworkHelperLibrary.NewNumericFormatterEditorModel(lsName, ((GraphModelBase) GraphModel). NumericPresentationManager);
		}


		#endregion

		public UnitizedGraphFieldDefinitionBase(AxisType axisType, 
			IGraphModel graphModel, 
			IUnitizedField field,
			NumericFormatter numericFormatter) : base(axisType, graphModel, field)
		{
			// Looks up the storage unit by the field's StorageUnitIndex, so every conversion
			// starts from the unit the values are stored in.
			Unit lunitStorageUnit = UnitConversionManager.Current.UnitAt(field.StorageUnitIndex);
			numericConversionHandler = new NumericConversionHandler(lunitStorageUnit, numericFormatter);
		}
	/// <summary>
	/// Returns 0.0 here; subclasses may override it to supply a different lower bound.
	/// </summary>
	virtual public double GetMinYValue()
	{
		return 0.0;
	}

        /// <summary>
        /// Reads the dictionary by integer keys 0..Count-1, so it expects values keyed by
        /// sequential position; a missing key yields null, which fails the unboxing.
        /// </summary>
        protected override Array GetValuesImpl(IGraphSeriesModel graphSeriesModel)
        {
			IDictionary loValues = Field.GetValues();
			
			
			double[] ldblParallelArray = new double[loValues.Count];
			IDictionaryEnumerator loIde = loValues.GetEnumerator();
			for (int i = 0; i < loValues.Count; i++)
			{
				ldblParallelArray[i] = (double) loValues[i];
			}
			return ldblParallelArray;
        }
        /// <summary>
        /// When the value at the position is NaN, it retries using the series Id as the key.
        /// </summary>
        protected virtual object GetValueAtImpl(int position, IGraphSeriesModel graphSeriesModel)
        {
			object loValue = Field.GetValue(position);
			if (loValue is double && double.IsNaN((double)loValue))
			{
				loValue = Field.GetValue(graphSeriesModel.Id);
			}
            return loValue;
        }

        /// <summary>
        /// The graph model's scenario takes precedence over the series' scenario, and the result is
        /// 0 when neither carries one.
        /// </summary>
        protected virtual int GetScenarioID(IGraphSeriesModel graphSeriesModel)
        {
            int liScenarioID = 0;
            if (GraphModel is ScenarioGraphModelBase)
                liScenarioID = ((ScenarioGraphModelBase)GraphModel).ScenarioID;
            else if (graphSeriesModel is ScenarioGraphSeriesModelBase)
                liScenarioID = ((ScenarioGraphSeriesModelBase)graphSeriesModel).ScenarioID;

            return liScenarioID;
        }
	}

	/// <summary>
	/// This class uses the IResultTimeVariantField rather than the ITimeVariantField.
	/// The getvaluesimpl has been modified to use TimeVariant results rather than
	/// the current content.
	/// </summary>
    public abstract class ResultUnitizedTimeVariantGraphFieldDefinitionBase : UnitizedGraphFieldDefinitionBase 
	{
       

        public ResultUnitizedTimeVariantGraphFieldDefinitionBase(AxisType axisType, 
			IGraphModel graphModel, 
			IResultTimeVariantField field, 
			NumericFormatter numericFormatter,
            double largestTimeStep)
			: base(axisType, graphModel, (IUnitizedField)field, numericFormatter)
		{
            m_largestTimeStep = largestTimeStep;
		}

		/// <summary>
		/// This class is has been extended with a slightly different algorythim.
		/// </summary>
		protected override Array GetValuesImpl(IGraphSeriesModel graphSeriesModel)
        {
            int liItemID = graphSeriesModel.Id;

            int scenarioID = GetScenarioID(graphSeriesModel);

            // Stored results over time are used whenever the scenario has them.
            if (ResultTimeVariantField.HasResults(scenarioID))
            {
                return ResultTimeVariantField.GetValuesOverTime(liItemID, scenarioID);
            }

            // Without results, "Time" spans 0 to the largest time step, and other fields repeat
            // their current value so the graph draws a flat line. For example, a value of 5.0 with
            // a largest step of 24 gives times [0, 24] and values [5, 5]. Any failure gives an
            // empty array.
            if (ResultTimeVariantField.Name == "Time")
            {
                return new double[] { 0, m_largestTimeStep};   
            }
            else
            {
                try
                {
                    double ldblvalue = (double)ResultTimeVariantField.GetValue(liItemID);
                    return new double[] { ldblvalue, ldblvalue };
                }
                catch
                {
                    return new double[0];
                }
            }
            
            


        }

        /// <summary>
        /// The position here is a time step. NaN or a non-double value becomes the not-available
        /// text, which the base GetValueAt then passes through unchanged.
        /// </summary>
        protected override object GetValueAtImpl(int timeStep, IGraphSeriesModel graphSeriesModel)
        {
            int liItemID = graphSeriesModel.Id;

            object loValue = ResultTimeVariantField.GetValue(liItemID, GetScenarioID(graphSeriesModel), timeStep);
			if (loValue is double)
			{
				if (double.IsNaN( (double) loValue))
				{
                    return TextManager.Current["notAvailable_short"];
				}
				return loValue;
			}
			else
			{
                return TextManager.Current["notAvailable_short"];
			}
        }

		protected IResultTimeVariantField ResultTimeVariantField { get { return (IResultTimeVariantField) Field; } }

		/// <summary>
		/// The end of the time axis that is used when no results exist.
		/// </summary>
		private double m_largestTimeStep;
	}

	/// <summary>
	/// A concrete form of the result time-variant definition with no added behaviour.
	/// </summary>
	public sealed class ResultUnitizedTimeVariantGraphFieldDefinition : ResultUnitizedTimeVariantGraphFieldDefinitionBase 
	{
        public ResultUnitizedTimeVariantGraphFieldDefinition(AxisType axisType,
			IGraphModel graphModel,
            IResultTimeVariantField field,
			NumericFormatter numericFormatter,
            double largestTimeStep)
			: base(axisType, graphModel, field, numericFormatter, largestTimeStep)
		{
		}
	}

	public class TimeResultUnitizedGraphFieldDefinition : ResultUnitizedTimeVariantGraphFieldDefinitionBase
	{
        
        public TimeResultUnitizedGraphFieldDefinition(AxisType axisType,
			IGraphModel graphModel,
            IResultTimeVariantField field,
			NumericFormatter numericFormatter,
            double largestTimeStep)
			: base(axisType, graphModel, field, numericFormatter, largestTimeStep)
		{
		}
		/// <summary>
		/// Returns the raw stored time without unit conversion, and 0 when the value is not a
		/// double.
		/// </summary>
		public double GetTimeValueAt(int timeStep, IGraphSeriesModel graphSeriesModel)
		{
            object loValue = ResultTimeVariantField.GetValue(graphSeriesModel.Id, GetScenarioID(graphSeriesModel), timeStep);

			if (loValue is double)
			{
				return (double) loValue;
			}
            return 0;
		}

        /// <summary>
        /// Exposes the protected formatter so callers can format time values themselves.
        /// </summary>
        public NumericFormatter NumericFormatterTime { get { return NumericFormatter; } }
        
	}

	
}
