/*
 * Builds a line chart of an IDF collection, with the time field on the bottom axis and one series
 * per collection column plotted against it on the left axis. Formatters come from the project's
 * numeric presentation, unless a duration or intensity unit index other than None was given; then
 * a formatter fixed to that unit is used. The constructor stores the collection and both unit
 * indexes before calling InitializeGraphModel, which reads them through the protected properties.
 */
using System.Collections;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Library;
using ILabeled=Syrofen.Support.Support.ILabeled;
using INamable=Syrofen.Support.Support.INamable;
using Syrofen.Framework.Support;
namespace Syrofen.StormSewer.EditorModel.StormEvents
{
    public class IDFGraphModel : GraphModelBase
    {
        /// <summary>
        /// This is reached from the constructor, so an override runs before a derived class's
        /// constructor body and cannot rely on that class's own fields being set.
        /// </summary>
        protected virtual UnitizedGraphFieldDefinitionBase NewBottomGraphFieldDefinition(IUnitizedField timeField, NumericFormatter timeFormatter)
        {
            return new UnitizedGraphFieldDefinition(AxisType.BottomAxis, this, timeField, timeFormatter);
        }

        protected virtual void InitializeGraphModel()
        {
            // A collection with no supported fields gets an empty definition array and no series.
            if (IDFCollection.SupportedFields().Count > 0)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Informational, this, "InitializeGraphModel");

                FieldCollection columns = IDFCollection.Columns();
                IField field = IDFCollection.Field("IDFCurve_IDFTime");
                
                // Capacity allows the bottom definition plus one per column, though only the
                // bottom and the first left definition are added below.
                ArrayList graphFieldDefinitions = new ArrayList(columns.Count + 1);

                NumericFormatter timeFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.IDFDurationData)];
                NumericFormatter intensityFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RainfallIntensity)];

            	// A valid selected unit replaces the default formatter with one fixed to that
            	// unit, while keeping its name, format code and decimal digits. None
            	// keeps the project formatter.
            	if (DurationUnitIndex != UnitConversionManager.UnitIndex.None)
            	{
					Unit durationUnit = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt(DurationUnitIndex);
					timeFormatter = new NumericFormatter(1, timeFormatter.Name, durationUnit, timeFormatter.FormatCode,
						timeFormatter.DecimalDigits, durationUnit, durationUnit);
				}

				if (IntensityUnitIndex != UnitConversionManager.UnitIndex.None)
				{
					Unit intensityUnit = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt(IntensityUnitIndex);
					intensityFormatter = new NumericFormatter(2, intensityFormatter.Name, intensityUnit, intensityFormatter.FormatCode,
						intensityFormatter.DecimalDigits, intensityUnit, intensityUnit);
				}

                // One bottom definition is shared by every series, so all curves use the same time
                // axis and formatter.
                IGraphFieldDefinition bottomDef = NewBottomGraphFieldDefinition((IUnitizedField)field, timeFormatter);
                graphFieldDefinitions.Add(bottomDef);

                // Each column gets its own left definition, labelled with the shared intensity
                // text, and a series whose index is the column position. Example: three columns
                // give series 0, 1 and 2 named by their column labels, while the axis list holds
                // just two definitions, bottom and first left.
                for (int i = 0; i < columns.Count; i++)
                {
                    IUnitizedField column = (IUnitizedField)columns[i];

                    IGraphFieldDefinition leftDef = new UnitizedGraphFieldDefinition(AxisType.LeftAxis,
                                                                                    this, column, intensityFormatter);
                    ((UnitizedGraphFieldDefinition)leftDef).Label = TextManager.Current["IDFCurve_IDFIntensity"];

                    // Only the first left definition defines the left axis; later ones live only
                    // inside their series.
                    if (i == 0)
                        graphFieldDefinitions.Add(leftDef);
                    GraphSeriesModels.Add(
                        new GraphSeriesModel(
                            i,
                            column.Label,
                            ChartType.Line,
                            new IGraphFieldDefinition[] { bottomDef, leftDef })
                    );
                }
                // Passes the bottom-plus-first-left list to the base as the graph's axis
                // definitions.
                SetFieldDefinitions((IGraphFieldDefinition[])graphFieldDefinitions.ToArray(typeof(IGraphFieldDefinition)));
            }
            else
            {
                SetFieldDefinitions(new IGraphFieldDefinition[0]);
            }
        }

        protected IIDFCollectionFieldListManager IDFCollection
        {
            get
            {
                return m_idfCollection;
            }
        }

        protected UnitConversionManager.UnitIndex DurationUnitIndex
        {
            get
            {
                return m_durationUnitIndex;
            }
        }

        protected UnitConversionManager.UnitIndex IntensityUnitIndex
        {
            get
            {
                return m_intensityUnitIndex;
            }
        }

        /// <summary>
        /// Unit indexes of None keep the project formatters for that axis.
        /// </summary>
        public IDFGraphModel(IIDFCollectionFieldListManager idfCollection,
                            NumericPresentationManager        npm,
                            UnitConversionManager.UnitIndex durationUnitIndex,
                            UnitConversionManager.UnitIndex intensityUnitIndex)
            : base(npm)
        {
            m_durationUnitIndex = durationUnitIndex;
            m_intensityUnitIndex = intensityUnitIndex;
            m_idfCollection = idfCollection;

            InitializeGraphModel();
        }
        #region Member Variables
        private UnitConversionManager.UnitIndex m_durationUnitIndex;
        private UnitConversionManager.UnitIndex m_intensityUnitIndex;
        private IIDFCollectionFieldListManager m_idfCollection;
        #endregion
    }
}
