/*
 * Keeps an editable list of IDF curve equations (a return event plus coefficients A, B and
 * exponent N) for one storm event group, and moves those rows to and from that group's storm
 * events collection. Load reads the collection's rows into IDFCurveEquationElement objects, and
 * Commit writes them back by deleting every row and re-adding one per element. Compute evaluates
 * each equation over a fixed duration table and writes the intensities into a lazily built results
 * manager, with one result column per storm event GUID. The results manager and its GUID-to-column
 * map are cached in fields; Compute drops both before it rebuilds them.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Support.Components.Rainfall;

namespace Syrofen.StormSewer.Support.StormEvents
{
    /// <summary>
    /// List of storm idf curve equations.
    /// </summary>
    public class IDFCurveCollectionFieldListManager : ObjectListManagerBase, IIDFCurveCollectionFieldListManager
    {
        private IDomainDataSet m_domainDataSet;
        private NumericPresentationManager m_npm;
        private IEditField m_fieldStormEventsCollection;
        /// <summary>
        /// Row collection for this group's storm events. It must be set before Load runs, and
        /// Commit replaces it with a freshly read copy.
        /// </summary>
        private ICollectionFieldListManager m_cflmStormEvents;
        private FieldCollection m_fields;
        private IMessageHandler m_messageHandler;
        private String m_stringName;
        /// <summary>
        /// Cached results manager, created on first use by the Results getter; null means it must
        /// be rebuilt from stored data.
        /// </summary>
        private IIDFCollectionFieldListManager m_idfResults;
        /// <summary>
        /// Maps a storm event GUID to its result column in Results, so each equation writes into
        /// the same column on every Compute.
        /// </summary>
        private IDictionary m_fieldMapIdentifier;
        private int m_intStormEventGroupID;
        private IUndoableActionManager m_undoManager;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="name">Name of the list.</param>
        /// <param name="domainDataSet">Storm sewer domain model.</param>
        /// <param name="npm">Presentation Manager</param>
        /// <param name="stormEventGroupID">Current storm event group id.</param>
        /// <param name="messageHandler">Message handler.</param>
        /// <param name="undoManager">History.</param>
        public IDFCurveCollectionFieldListManager( String name, IDomainDataSet domainDataSet, NumericPresentationManager npm, int stormEventGroupID, IMessageHandler messageHandler, IUndoableActionManager undoManager )
        {
            m_undoManager = undoManager;
            m_stringName = name;
            m_messageHandler = messageHandler;
            m_domainDataSet = domainDataSet;
            m_npm = npm;
            m_intStormEventGroupID = stormEventGroupID;

            // Defines the four displayed columns before any rows are loaded.
            InitializeFields();

            // The group field's value for this group ID is the collection that Load reads from;
            // without it, StormEventsCollection would still be null when Load runs.
            m_cflmStormEvents = (ICollectionFieldListManager)StormEventsCollectionField.GetValue(StormEventGroupID);

            this.Load();
        }


        /// <seealso cref="IObjectListManager.Clear()"/>
        public void Clear()
        {
            // Empties only the in-memory element list; the storm events collection keeps its rows
            // until Commit rewrites them.
            this.ListManager.Clear();
        }
        


        #region Other Stuff don't worry about
        /// <seealso cref="IObjectListManager.Field(string)"/>
        public IField Field(String name)
        {
            // Returns a placeholder field that uses the given name for both of its name arguments;
            // no real field is looked up.
            return new NullField(name,name);
        }

        /// <seealso cref="IDisconnectedElementManager.Insert(int)"/>
        public int Insert(int index)
        {
            // Adds nothing and returns 0 for any index.
            return 0;
        }

        /// <seealso cref="ICollectionFieldListManager.NeweturnEventInsert(double)"/>
        public Pair NeweturnEventInsert(double returnEvent)
        {
            // The value comes in the time formatter's display unit and is converted to years, the
            // unit the elements hold, so both sides of the comparison share one unit.
            NumericFormatter n = StormEventLibrary.NewTimeLongFormatter();
            double returnEventInDesiredUnit = Unit.Years.ConvertFrom(returnEvent, n.DisplayUnit);

            // Stays -1 when no element has a larger return event.
            int availableIndex = -1;
            for (int i = 0; i < this.Count; i++)
            {
                IDFCurveEquationElement cur = (IDFCurveEquationElement)this.Elements()[i];
                // Picks the first element, in list order, whose return event is strictly greater;
                // for elements of 2, 5 and 10 years and an input of 7 years this gives index 2,
                // and an input of 12 gives none.
                if (returnEventInDesiredUnit < cur.ReturnEvent)
                {
                    availableIndex = i;
                    break;
                }
            }
            
            // The first value tells whether a position was found; for example (true, 2), or
            // (false, -1) when the input is not below any element.
            return new Pair(availableIndex > -1, availableIndex);
        }

        /// <seealso cref="IObjectListManager.SupportedFields()"/>
        public override FieldCollection SupportedFields()
        {
            return Fields;
        }
        #endregion


        /// <seealso cref="IDomainDataObject.Commit()"/>
        public override int Commit()
        {
            // A group ID of zero or less skips all writing, and Commit still returns 0.
            if (StormEventGroupID > 0)
            {
                // Drops the held collection while the results are saved; it is read again from the
                // group field afterwards.
                m_cflmStormEvents = null;

                // The SavingResults flag stays set only for the duration of Results.Commit; the
                // finally block clears it even if the commit throws.
                Results.SavingResults = true;
                try
                {
                    Results.Commit();
                }
                finally
                {
                    Results.SavingResults = false;
                }

                // Rereads the collection after the results commit, so the row edits below go to
                // the current stored value.
                m_cflmStormEvents = (ICollectionFieldListManager)StormEventsCollectionField.GetValue(StormEventGroupID);
                
                // Field handles for every column written below. The return event field's working
                // unit is then set to years, so the year values held by the elements are read in
                // years.
                IEditField fieldReturnPeriodLabel = (IEditField)StormEventsCollection.Field("StormEventsCollection_Label");
                IEditField fieldReturnEvents = (IEditField)StormEventsCollection.Field("StormEventsCollection_ReturnEvent");

                IEditField fieldCoeffA = (IEditField)StormEventsCollection.Field("IdfCurveEquationType_CoeffA");
                IEditField fieldCoeffB = (IEditField)StormEventsCollection.Field("IdfCurveEquationType_CoeffB");
                IEditField fieldExponN = (IEditField)StormEventsCollection.Field("IdfCurveEquationType_ExponN");
                ((IUnitizedField)fieldReturnEvents).WorkingUnitIndex = Unit.Years.UnitIndex;
                
                IEditField fieldStormEventType = (IEditField)StormEventsCollection.Field("StormEventType");
                IEditField fieldStormEventIdentifier = (IEditField)StormEventsCollection.Field("StormEventsCollection_StormIdentifier");
 
                //Storm Event collections
                FieldCollection broughInResults = Results.Columns();

                // Gets the labels of all storm event groups keyed by ID; NewStormEventLabel uses
                // them, with this group's ID, to build each row's label.
                IField fieldToID = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, (int)SupportElementType.StormEventGroup);
                IHmIDToObjectDictionary idsToStormEventLabels = (IHmIDToObjectDictionary)fieldToID.GetValues();
                
                // Deletes every existing row so that the rows left match the element list exactly,
                // including for elements removed since Load.
                while(StormEventsCollection.Count > 0)
                {
                    StormEventsCollection.Delete(0);
                }

                // Writes one row per element, in list order.
                for (int j = 0; j < this.Count; j++)
                {
                    IDFCurveEquationElement element = (IDFCurveEquationElement)Elements()[j];

                    int id = j;
                    // When the collection has no row at position j, a new row is added and its
                    // returned id is used for the field writes.
                    if (j >= StormEventsCollection.Count)
                    {
                        id = StormEventsCollection.Add();
                    }
                    fieldReturnEvents.SetValue(id, element.ReturnEvent);
                    // The label comes from the element's return event, formatted with the storm
                    // time one-decimal formatter from the presentation manager.
                    fieldReturnPeriodLabel.SetValue(id, StormEventLibrary.NewStormEventLabel(idsToStormEventLabels, StormEventGroupID, fieldReturnPeriodLabel, element.ReturnEvent, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StormTime1Decimal)], id, false, null));
                    fieldStormEventIdentifier.SetValue(id, element.StormEventIdentifier);
                    // Each row is marked as an IDF storm event, the same type NewElement gives new
                    // rows.
                    fieldStormEventType.SetValue(id, (int)Syrofen.Domain.LibraryObjects.StormEventType.IDFStormEvent);
                    
                    fieldCoeffA.SetValue(id, element.CoeffA);
                    fieldCoeffB.SetValue(id, element.CoeffB);
                    fieldExponN.SetValue(id, element.ExpoN);
                }

                // Clears the collection again only when this list is empty.
                if (Count == 0 && StormEventsCollection.Count > 0)
                {
                    while (StormEventsCollection.Count > 0)
                    {
                        StormEventsCollection.Delete(0);
                    }
                }

                // Stores the edited collection back into the group's field; until this call the
                // changes exist only on the local collection object.
                StormEventsCollectionField.SetValue(StormEventGroupID, StormEventsCollection);
                
                // Reads the stored collection again so later Load or NewElement calls work on what
                // was just saved.
                m_cflmStormEvents = (ICollectionFieldListManager)StormEventsCollectionField.GetValue(StormEventGroupID);
            }

            return 0;
        }


        /// <summary>
        /// Computes duration/intensity according to date.
        /// </summary>
        /// <param name="durationUnitIndex">Desired time unit.</param>
        /// <param name="intensityUnitIndex">Desired intensity unit.</param>
        public void Compute(UnitConversionManager.UnitIndex durationUnitIndex, UnitConversionManager.UnitIndex intensityUnitIndex)
        {
            // Need to clear calculations coupled with existing IDF curves.
            m_idfResults = null;
            // With both caches cleared, the Results getter below reloads the stored results for
            // this group and rebuilds the GUID-to-column map.
            m_fieldMapIdentifier = null;


            #region sort return events.
            // Keys are return events, so elements sharing a return event collapse to one entry and
            // the highest index wins; for return events 10, 2 and 10 at indexes 0, 1 and 2 the
            // table holds {10: 2, 2: 1}.
            IDictionary idTable = new Hashtable();
            for (int i = 0; i < this.Count; i++)
            {
                IDFCurveEquationElement cur = (IDFCurveEquationElement)Elements()[i];
                idTable[cur.ReturnEvent] = i;
            }
            
            // Duration table passed to the curve equation with durationUnitIndex; the same values
            // are added to Results in minutes by InitializeResultsIDFCollection.
            double[] durations = new double[] {5 , 10, 15, 20, 30, 40, 50, 60 , 80, 100, 120, 130, 140, 150, 160, 170, 180, 190, 200, 210, 220, 230, 240, 250, 260, 270, 280, 290, 
                                                    300, 310, 320, 330, 340, 350, 360, 370, 380, 390, 400, 410, 420, 430, 440, 450, 460, 470, 480, 490, 500,
                                                    510, 520, 530, 540, 550, 560, 570, 580, 590, 600, 610, 620, 630, 640, 650, 660, 670, 680, 690, 700, 710,
                                                    720, 730, 740, 750, 760, 770, 780, 790, 800, 810, 820, 830, 840, 850, 860, 870, 880, 890, 900, 910, 920,
                                                    930, 940, 950, 960, 970, 980, 990, 1000, 1010, 1020, 1030, 1040, 1050, 1060, 1070, 1080, 1090, 1100, 1110, 1120 ,1130,
                                                    1140, 1150, 1160, 1170, 1180, 1190, 1200, 1210, 1220, 1230, 1240, 1250, 1260, 1270, 1280, 1290, 1300, 1310, 1320, 1330,
                                                    1340, 1350, 1360, 1370, 1380, 1390, 1400, 1420, 1430, 1440};

            // Copies the table into parallel arrays of return events and element indexes so the
            // two can be sorted together.
            IDictionaryEnumerator tableEnum = idTable.GetEnumerator();
            int[] returnIndexes = new int[idTable.Count];
            double[] returns = new double[idTable.Count];

            int index = 0;
            while(tableEnum.MoveNext())
            {
                returnIndexes[index] = (int)tableEnum.Value;
                returns[index] = (double)tableEnum.Key;
                index++;
            }

            // Sorts the return events ascending and reorders the indexes with them; the table
            // above becomes returns [2, 10] and indexes [1, 2], so results are written from the
            // shortest return period up.
            System.Array.Sort(returns, returnIndexes);
            #endregion


            #region compute results
            NumericFormatter timeLongFormatter = StormEventLibrary.NewTimeLongFormatter();

            // Each pass computes one equation's curve and writes it into that equation's own
            // result column.
            for (int index2 = 0; index2 < returnIndexes.Length; index2++)
            {
                int i = returnIndexes[index2];
                IDFCurveEquationElement cur = (IDFCurveEquationElement) Elements()[i];

                // Compute all intensities according to durations
                double[] intensities = ComputeCurve(durations, cur, durationUnitIndex, intensityUnitIndex);
                // Text form of the return event in years; it is passed with the GUID when a new
                // result column has to be created.
                String rp = timeLongFormatter.StringFromDoubleUnit(cur.ReturnEvent, Unit.Years);

                // Finds the result column by the element's GUID or creates it. Writes then use the
                // requested intensity unit as the working unit, while the column's storage unit is
                // inches per hour.
                IEditField returnEvent = (IEditField)GetReturnEvent(rp, cur.StormEventIdentifier);
                ((IUnitizedField)returnEvent).WorkingUnitIndex = intensityUnitIndex;
                ((IIDFUnitizedCollectionField)returnEvent).StorageUnitIndex = Unit.InchesPerHour.UnitIndex;

                // Row index equals the position in the durations array, so intensity k lines up
                // with duration k added by InitializeResultsIDFCollection.
                for (int idRainfall = 0; idRainfall < intensities.Length; idRainfall++)
                {
                    returnEvent.SetValue(idRainfall, intensities[idRainfall]);
                }
            }
            #endregion


            // Need to save the results.
            if (m_idfResults != null)
            {
                // m_idfResults is still null here only if there was no element, since
                // GetReturnEvent creates Results; in that case nothing is saved.
                this.Results.SavingResults = true;
                try
                {
                    Results.Commit();
                }
                finally
                {
                    Results.SavingResults = false;
                }
            }
        }

        /// <seealso cref="IDisconnectedElementManager.Load()"/>
        public void Load()
        {
            // Discards current elements so rows are never added twice.
            Clear();
            IEditField fieldReturnEvents = (IEditField)StormEventsCollection.Field("StormEventsCollection_ReturnEvent");
            IEditField fieldCoeffA = (IEditField)StormEventsCollection.Field("IdfCurveEquationType_CoeffA");
            IEditField fieldCoeffB = (IEditField)StormEventsCollection.Field("IdfCurveEquationType_CoeffB");
            IEditField fieldExponN = (IEditField)StormEventsCollection.Field("IdfCurveEquationType_ExponN");
            IField fieldStormEventIdentifier = StormEventsCollection.Field("StormEventsCollection_StormIdentifier");

            for (int i = 0; i < StormEventsCollection.Count; i++)
            {
                // Reads each stored row's return event and coefficients as doubles.
                double returnEvent = (double)fieldReturnEvents.GetValue(i);
                
                double coeffA = (double)fieldCoeffA.GetValue(i);
                double coeffB = (double)fieldCoeffB.GetValue(i);
                double expoN = (double)fieldExponN.GetValue(i);

                // If the stored identifier cannot be parsed as a GUID, the element gets a fresh
                // one, which is held only in memory until Commit writes it back.
                Guid cur = Guid.Empty;
                try
                {
                   cur = new Guid((String)fieldStormEventIdentifier.GetValue(i));
                }
                catch
                {
                    cur = Guid.NewGuid();
                }

                // The six values go in the order the six-argument branch of NewElement reads them;
                // the row position i becomes the element's storm event ID.
                Add(new Object[] { i, returnEvent, coeffA, coeffB, expoN, cur});
            }
        }

        /// <seealso cref="IObjectListManager.Name"/>
        public String Name
        {
            get
            {
                return m_stringName;
            }
        }      

        #region private stuff

        #region fields

        /// <seealso cref="IObjectListManager.ElementType"/>
        public override Type ElementType
        {
            get
            {
                return typeof(IDFCurveEquationElement);
            }
        }

        /// <summary>
        /// Computed idf results.
        /// </summary>
        public IIDFCollectionFieldListManager Results
        {
            get
            {
                // Built on first access: it loads this group's stored results, maps result columns
                // by GUID, then makes sure the duration rows exist.
                if (m_idfResults == null)
                {
                    // Add Results object.
                    m_idfResults = new IDFCollectionFieldListManager(IDFStormEventTreeNodeType.IdfCurveEquation, "IDFCurveEquationResults", DomainDataSet, NumericPresentationManager, StormEventGroupID, MessageHandler, UndoManager);
                    // Loads the stored results for this group before the column map is read from
                    // them.
                    m_idfResults.Load(StormEventGroupID);
                    // m_idfResults is already set here, so the Results calls inside
                    // InitializeFieldMap reuse this instance instead of creating another.
                    InitializeFieldMap();
                        

                    // Always create results if this object is referenced according to current group id.
                    InitializeResultsIDFCollection();
                }

                return m_idfResults;
            }
        }

        /// <seealso cref="ObjectListManagerBase.NewElement(params object[])"/>
        protected override object NewElement(params object[] aarrayArgs)
        {
            IDFCurveEquationElement element = null;
            // Six arguments rebuild an element from a stored row; one argument creates a new row
            // with a given return event; any other count, or null, creates a new row with default
            // values.
            if (aarrayArgs != null && aarrayArgs.Length == 6)
            {
                element = new IDFCurveEquationElement(StormEventGroupID, (int)aarrayArgs[0], (Guid)aarrayArgs[5]);

                element.ReturnEvent = (double)aarrayArgs[1];
                element.CoeffA = (double)aarrayArgs[2];
                element.CoeffB = (double)aarrayArgs[3];
                element.ExpoN = (double)aarrayArgs[4];

            }

            // Add storm event ID.
            else if (aarrayArgs != null && aarrayArgs.Length == 1)
            {
                // A new storm event row is added right away, typed as IDF and given a new GUID, so
                // the element and its row share one identifier.
                int idStormEvent = StormEventsCollection.Add();

                IEditField fieldStormEventType = (IEditField)StormEventsCollection.Field("StormEventType");
                fieldStormEventType.SetValue(idStormEvent, (int)Syrofen.Domain.LibraryObjects.StormEventType.IDFStormEvent);

                Guid guid = Guid.NewGuid();
                IEditField fieldStormEventIdentifier = (IEditField)StormEventsCollection.Field("StormEventsCollection_StormIdentifier");
                fieldStormEventIdentifier.SetValue(idStormEvent, guid);
                element = new IDFCurveEquationElement(StormEventGroupID, idStormEvent, guid);
                // The argument is converted from this formatter's display unit into years.
                NumericFormatter tlf = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StormTime1Decimal)];
                double yearsToDisplay = double.NaN;
                int digits = tlf.DecimalDigits;
                try
                {
                    // The formatter's decimal digits are set to 2 for the conversion and restored
                    // in the finally block even if it throws, because the formatter is shared
                    // through the presentation manager.
                    tlf.DecimalDigits = 2;
                    yearsToDisplay = Unit.Years.ConvertFrom((double)aarrayArgs[0], tlf.DisplayUnit);
                }
                finally
                {
                    tlf.DecimalDigits = digits;
                }
                // If the conversion throws, the exception leaves this method before this line
                // runs.
                element.ReturnEvent = yearsToDisplay;
            }

            else
            {
                // Same as the one-argument branch, but the return event and coefficients keep
                // their default zero values.
                int idStormEvent = StormEventsCollection.Add();

                IEditField fieldStormEventType = (IEditField)StormEventsCollection.Field("StormEventType");
                IEditField fieldStormEventIdentifier = (IEditField)StormEventsCollection.Field("StormEventsCollection_StormIdentifier");

                fieldStormEventType.SetValue(idStormEvent, (int)Syrofen.Domain.LibraryObjects.StormEventType.IDFStormEvent);

                Guid guid = Guid.NewGuid();
                fieldStormEventIdentifier.SetValue(idStormEvent, guid);
                element = new IDFCurveEquationElement(StormEventGroupID, idStormEvent, guid);
            }

            return element;
        }

        /// <seealso cref="ObjectListManagerBase.SetDefaultValues(int)"/>
        protected override void SetDefaultValues(int aiPosition)
        {
        }
        #endregion

        #region helpers

        private IField GetReturnEvent(String rp, Guid guid)
        {
            // Lookup is by storm event GUID; a column is created only the first time a GUID is
            // seen.
            if (!(FieldMapByIdentifier.Contains(guid)))
            {
                // Asks Results to add a result column for this return event and GUID.
                IField field = Results.AddReturnEvent(rp, guid);
                if (field == null)
                {
                    // A null column would make every later intensity write fail, so this stops
                    // with a message naming the GUID.
                    throw new NullReferenceException("The field for " + guid + " was not found." );
                }

                FieldMapByIdentifier[guid] = field;
            }

            // Returns the cached column, whether it was just added or already mapped.
            return (IField)FieldMapByIdentifier[guid];
        }

        /// <summary>
        /// Computes a idf curve.
        /// </summary>
        /// <param name="durations">Time durations in any unit.</param>
        /// <param name="intensityUnitIndex">Intensity unit</param>
        /// <param name="element">IDF equation coefficients</param>
        /// <param name="durationUnitIndex">Time duration unit index</param>
        /// <returns>Intensities in units according to that of the return event.</returns>
        private double[] ComputeCurve(double[] durations, IDFCurveEquationElement element, UnitConversionManager.UnitIndex durationUnitIndex, UnitConversionManager.UnitIndex intensityUnitIndex)
        {
            // Evaluates the equation from the element's A, B and N at each duration, using the
            // duration unit; the intensity unit argument is not passed on.
            return StormEventGroupLibrary.ComputeIDFCurveEquation(durations, element.CoeffA, element.CoeffB, element.ExpoN, durationUnitIndex);
        }

        private void InitializeFields()
        {
            IAttributeDefinition definition = null;

            // The return event column is shown as text with no unit; the three coefficient columns
            // below are unitless doubles using the hydraulics decimal formatter.
            definition = new DisconnectedAttributeDefinition("ReturnEvent",
                typeof(String),
                String.Empty,
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "ReturnPeriodLabel",
                String.Empty,
                String.Empty,
                0.0);
            Fields.Add(new ObjectListAttributeModel(definition, this, "ReturnEvent"));

            definition = new DisconnectedAttributeDefinition("CoeffA",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal),
                Unit.UnitlessUnit,
                ChoiceValidaterFactory.Current.None(),
                "IdfCurveEquationType_CoeffA",
                String.Empty,
                String.Empty,
                0.0);
            Fields.Add(new ObjectListAttributeModel(definition, this, "CoeffA"));


            definition = new DisconnectedAttributeDefinition("CoeffB",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal),
                Unit.UnitlessUnit,
                ChoiceValidaterFactory.Current.None(),
                "IdfCurveEquationType_CoeffB",
                String.Empty,
                String.Empty,
                0.0);
            Fields.Add(new ObjectListAttributeModel(definition, this, "CoeffB"));

            definition = new DisconnectedAttributeDefinition("ExpoN",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal),
                Unit.UnitlessUnit,
                ChoiceValidaterFactory.Current.None(),
                "IdfCurveEquationType_ExponN",
                String.Empty,
                String.Empty,
                0.0);
            Fields.Add(new ObjectListAttributeModel(definition, this, "ExpoN"));
        }

        /// <summary>
        /// Maps identifier to IField objects.
        /// </summary>
        private void InitializeFieldMap()
        {
            // Builds the map from the columns Results currently has; a column whose GUID repeats
            // keeps the later one.
            FieldCollection fields = Results.Columns();

            m_fieldMapIdentifier = new Hashtable(fields.Count);
            for (int i = 0; i < fields.Count; i++)
            {
                // Each result column is cast to IIDFUnitizedCollectionField to read its GUID, so
                // every column must implement that interface.
                m_fieldMapIdentifier[((IIDFUnitizedCollectionField)fields[i]).Guid] = fields[i];
            }
        }

        private void InitializeResultsIDFCollection()
        {
            // Same duration table as in Compute, so the result rows match the positions Compute
            // writes to.
            double[] durations = new double[] {5 , 10, 15, 20, 30, 40, 50, 60 , 80, 100, 120, 130, 140, 150, 160, 170, 180, 190, 200, 210, 220, 230, 240, 250, 260, 270, 280, 290, 
                                                    300, 310, 320, 330, 340, 350, 360, 370, 380, 390, 400, 410, 420, 430, 440, 450, 460, 470, 480, 490, 500,
                                                    510, 520, 530, 540, 550, 560, 570, 580, 590, 600, 610, 620, 630, 640, 650, 660, 670, 680, 690, 700, 710,
                                                    720, 730, 740, 750, 760, 770, 780, 790, 800, 810, 820, 830, 840, 850, 860, 870, 880, 890, 900, 910, 920,
                                                    930, 940, 950, 960, 970, 980, 990, 1000, 1010, 1020, 1030, 1040, 1050, 1060, 1070, 1080, 1090, 1100, 1110, 1120 ,1130,
                                                    1140, 1150, 1160, 1170, 1180, 1190, 1200, 1210, 1220, 1230, 1240, 1250, 1260, 1270, 1280, 1290, 1300, 1310, 1320, 1330,
                                                    1340, 1350, 1360, 1370, 1380, 1390, 1400, 1420, 1430, 1440};

            InitializeResultsIDFCollection(durations);
        }

        /// <summary>
        /// Removes any existing durations before initializing
        /// 
        /// </summary>
        /// <param name="durations"></param>
        private void InitializeResultsIDFCollection( double[] durations )
        {
            // Fewer than 11 rows means the stored durations are rebuilt from scratch; with 11 or
            // more rows, such as a results set loaded from storage, they are left as they are.
            if( Results.Count < 11 )
            {
                if( Results.Count > 0 && Results.Count < 11 )
                {
                    // Removes any partial set first; for example 5 stored durations are removed,
                    // then the full table is added.
                    while( Results.Count > 0 )
                    {
                        Results.RemoveDuration(0);
                    }
                }
            
                // The loading and range flags stay set only while durations are added and are
                // cleared in finally even if an add throws.
                Results.IsLoading = true;
                Results.AddingRange = true;
                try
                {
                    for( int i = 0; i < durations.Length; i++ )
                    {
                        // Every duration is added in minutes.
                        Results.AddDuration( durations[i], Unit.Minutes.UnitIndex );
                    }
                }
                finally
                {
                    Results.AddingRange = false;
                    Results.IsLoading = false;
                }
            }
        }
        #endregion


        #region Private Properties

        /// <summary>
        /// The domain data sets.
        /// </summary>
        private IDomainDataSet DomainDataSet
        {
            get
            {
                return m_domainDataSet;
            }
        }
        
            
        /// <summary>
        /// Storm event group manager.
        /// </summary>
        private ISupportElementManager StormEventGroupManager
        {
            get
            {
                // Gets the support element manager for storm event groups from the domain data set
                // on each call, without caching.
                return DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            }
        }

        /// <summary>
        /// Presentation Information
        /// </summary>
        private NumericPresentationManager NumericPresentationManager
        {
            get { return m_npm; }
        }

        /// <summary>
        /// The current storm event group.
        /// </summary>
        private int StormEventGroupID
        {
            get
            {
                return m_intStormEventGroupID;
            }
        }


        /// <summary>
        /// Storm events field for the current storm event group.
        /// </summary>
        private IEditField StormEventsCollectionField
        {
            get
            {
                // Looked up once from the storm event group manager and then reused; its value for
                // a given group ID is that group's storm events collection.
                if (m_fieldStormEventsCollection == null)
                {
                    m_fieldStormEventsCollection = (IEditField)StormEventGroupManager.SupportElementField("StormEventsCollection");
                }

                return m_fieldStormEventsCollection;
            }
        }

        /// <summary>
        /// Storm events ICollectionFieldListManager for the current storm
        /// event group.
        /// </summary>
        private ICollectionFieldListManager StormEventsCollection
        {
            get
            {
                // No lazy loading here; it returns whatever the constructor or Commit last read,
                // which is null during the Results commit inside Commit.
                return m_cflmStormEvents;
            }
        }


        /// <summary>
        /// Storm event fields.
        /// </summary>
        private FieldCollection Fields
        {
            get
            {
                if (m_fields == null)
                {
                    // Created on first use and then filled by InitializeFields.
                    m_fields = new FieldCollection(5);
                }

                return m_fields;
            }
        }

        /// <summary>
        /// Message handler.
        /// </summary>
        private IMessageHandler MessageHandler
        {
            get
            {
                return m_messageHandler;
            }
        }

        /// <summary>
        /// Map for identifier guid objects to IField objects.
        /// </summary>
        private IDictionary FieldMapByIdentifier
        {
            get
            {
                // Built on first use from the current Results columns; Compute resets it to null
                // so it is rebuilt along with Results.
                if (m_fieldMapIdentifier == null)
                {
                    FieldCollection cfr = Results.Columns();
                    m_fieldMapIdentifier = new Hashtable(cfr.Count);
                    InitializeFieldMap();
                }

                return m_fieldMapIdentifier;
            }
        }

        /// <summary>
        /// History
        /// </summary>
        private IUndoableActionManager UndoManager
        {
            get
            {
                return m_undoManager;
            }
        }
        #endregion
        #endregion
    }
}
