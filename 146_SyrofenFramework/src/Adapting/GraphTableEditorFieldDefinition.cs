/*
 * Describes a read-only editor column that shows one graph series for one scenario in a graph
 * table editor. A cell read maps a display position to an entry of the shared time list through
 * the editor model, then looks that time up in the time-to-row dictionary. It then asks the graph
 * field definition for the value at that row for this series, and times missing from the map
 * return the short not-available text. Unit, data type and formatter queries are forwarded to the
 * wrapped graph field definition.
 */
#region Namespaces

using System;
using System.Collections;
using System.Globalization;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.Framework.Adapting
{
    #region ColumnDefinition

    public class GraphTableEditorFieldDefinition : FieldDefinitionBase,
        IUnitizedFieldDefinition
    {
        #region Fields (6) 

        private IGraphFieldDefinition graphFieldDefinition;
        private IGraphSeriesModel graphSeriesModel;
        /// <summary>
        /// Keys are entries of timeValues and values are row indexes; GetValueAt unboxes each value
        /// as an int, so any other boxed type throws there.
        /// </summary>
        private IDictionary timeValuesMap;
        private IList timeValues;
        private int m_intScenarioID;
        private int m_intSeriesID;
        #endregion Fields 

        #region Constructors (1) 

        public GraphTableEditorFieldDefinition(IGraphFieldDefinition graphFieldDefinition, IGraphSeriesModel graphSeriesModel, IEditorModel amodel, IDictionary timeValuesMap, IList timeValues, int scenarioID, int seriesID)
            : base(amodel)
        {
            this.graphFieldDefinition = graphFieldDefinition;
            this.graphSeriesModel = graphSeriesModel;

            this.timeValuesMap = timeValuesMap;
            this.timeValues = timeValues;
            this.m_intScenarioID = scenarioID;
            this.m_intSeriesID = seriesID;
        }

        #endregion Constructors 

        #region Properties (8) 

        public Unit DisplayUnit
        {
            // Casts the wrapped definition to IUnitizedFieldDefinition. A definition that does not
            // implement it throws InvalidCastException here, and NumericFormatterEditorModel has
            // the same requirement.
            get { return ((IUnitizedFieldDefinition)GraphFieldDefinition).DisplayUnit; }
        }

        public string DisplayUnitLabel
        {
            get { return DisplayUnit.Label; }
        }

        public NumericFormatterEditorModel NumericFormatterEditorModel()
        {
            return ((IUnitizedFieldDefinition)GraphFieldDefinition).NumericFormatterEditorModel();
        }

        public override string Name
        {
            // Including scenario and series IDs keeps names apart when the same graph field
            // appears for several series.
            get { return GenerateName(GraphFieldDefinition.Name); }
        }

        public override FieldDataType FieldDataType
        {
            get { return GraphFieldDefinition.FieldDataType; }
        }

        public override bool ReadOnly
        {
            // Every cell is read-only: assigning this property, or calling SetValueAt, throws
            // NotSupportedException.
            get { return true; }
            set { throw new NotSupportedException(); }
        }

        protected override string DefaultLabel
        {
            get { return GraphSeriesModel.Label; }
        }

        protected IGraphFieldDefinition GraphFieldDefinition
        {
            get { return graphFieldDefinition; }
        }

        protected IGraphSeriesModel GraphSeriesModel
        {
            get { return graphSeriesModel; }
        }

        protected IList TimeValues
        {
            get { return this.timeValues; }
        }

        protected int ScenarioID
        {
            get { return this.m_intScenarioID; }
        }

        protected int SeriesID
        {
            get { return this.m_intSeriesID; }
        }

        protected IDictionary TimeValuesMap
        {
            get { return this.timeValuesMap; }
        }

        #endregion Properties 

        #region Methods (4)

        // Public Methods (3)
        public override object GetValueAt(int aposition)
        {
            // EditorModel must be a GraphTableEditorModelBase or this cast throws. The mapped
            // position must be a valid index into TimeValues.
            int intMappedPosition = ((Framework.EditorModel.GraphTableEditorModelBase)EditorModel).MappedPositionAt(aposition);
            object time = TimeValues[intMappedPosition];
            if (TimeValuesMap.Contains(time) == true)
            {
                int rowIndex = (int)TimeValuesMap[time];
                // The series model is passed along so the definition can pick this series' value
                // at the shared row.
                return GraphFieldDefinition.GetValueAt(rowIndex, GraphSeriesModel);
            }
            else
            {
                return TextManager.Current["notAvailable_short"];
            }
        }

        public override void SetValueAt(int aposition, object avalue)
        {
            throw new NotSupportedException();
        }

        public override bool GetReadOnlyAt(int aposition)
        {
            // Returns the same fixed answer for every position, so no per-cell lookup happens.
            return ReadOnly;
        }

        private string GenerateName(string name)
        {
            // For a field named Flow with scenario 3 and series 7 this gives Flow_3_7. The
            // invariant culture keeps the digits the same under any current culture.
            return name + "_" + ScenarioID.ToString(CultureInfo.InvariantCulture) + "_" +
                SeriesID.ToString(CultureInfo.InvariantCulture);
        }

        #endregion Methods 
    }

    #endregion
}
