/*
 * Editor model that presents a StatisticsSingleElement as editable fields: label, result type,
 * element ID, variable, time period, statistic type, minimum-event thresholds and separation time.
 * InitializeFieldDefinitions builds the fields and wires their choice lists and ValueSet handlers.
 * The choice delegates rebuild their lists from the element's current ObjectType and VariableType
 * each time they are asked. Changes to result type, element or variable flow through
 * ResultType_ValueSet, ElementID_ValueSet and ResultValueType_ValueSet, which keep ObjectType,
 * VariableType and StatsType consistent and swap the storage units and number formatters of the
 * two minimum-event fields. The Select command starts a single pick in the drawing and raises
 * SelectionStarted and SelectionEnded around it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Drawing.Control.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain.LibraryObjects;

using Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics;

namespace Syrofen.StormSewerProduct.EditorModel.Components.Statistics
{
    /// <summary>
    /// Editor model for the single element Statistics component.
    /// </summary>
    public class StatisticsSingleElementEditorModel: SingleElementEditorModelBase
    {
        #region Private Member Variables

        /// <summary>
        /// Project whose Options.ElementIdentifierFormat shapes the element label that
        /// GetElementLabel shows in the ID choice list.
        /// </summary>
        private IProject m_project;
        /// <summary>
        /// Domain data used to check that element IDs exist, map them to domain element types, and
        /// read the active scenario's engine options and pollutants.
        /// </summary>
        private IDomainDataSet m_domainDataSet;
        /// <summary>
        /// Pick created by the latest DoSelectionSinglePick call, kept so that HandleSelectionEnded
        /// can detach its listener from it; each new Select replaces it.
        /// </summary>
        private SelectionSinglePick m_selectionSinglePick;
        /// <summary>
        /// Feature manager that runs the single pick; the select form is given the
        /// GraphicalApplicationModel's feature manager instead.
        /// </summary>
        private IFeatureManager m_featureManager;
        /// <summary>
        /// DoSelectionSinglePick casts this to GraphicalApplicationModel and reads its Context, so
        /// it must be of that type whenever the Select command is used.
        /// </summary>
        private IApplicationModel m_applicationModel;
        /// <summary>
        /// Created by NewMinEventValueDefinition during InitializeFieldDefinitions; UpdateUnits
        /// changes its storage unit, so it must exist before ResultValueType_ValueSet runs.
        /// </summary>
        private UnitChangingDisconnectedAttributeDefinition m_minValueAttributeDefinition;
        /// <summary>
        /// Field over MinEventValue whose numeric formatter UpdateUnits replaces whenever the
        /// object category or variable changes.
        /// </summary>
        private UnitChangingFieldDefinition m_minValueFieldDefinition;
        /// <summary>
        /// Created by NewMinEventVolumeDefinition; its storage unit is replaced through UpdateUnits
        /// just like the minimum value's.
        /// </summary>
        private UnitChangingDisconnectedAttributeDefinition m_minEventVolumeAttributeDefinition;
        /// <summary>
        /// Field over MinEventVolume whose formatter follows the minimum-event-volume formatter tag
        /// for the current selection.
        /// </summary>
        private UnitChangingFieldDefinition m_minEventVolumeFieldDefinition;
        #endregion

        #region Events
        /// <summary>
        /// Raised once per Select command, before the select form is shown and the pick begins.
        /// </summary>
        public event EventHandler SelectionStarted;

        /// <summary>
        /// Raised when the single pick started by the Select command ends, before the listener is
        /// detached from it.
        /// </summary>
        public event EventHandler SelectionEnded;

        #endregion Events

        /// <summary>
        /// Stores the services, then runs ResultValueType_ValueSet once so that StatsType and the
        /// units and formatters of both minimum-event fields match the element's current ObjectType
        /// and VariableType. That handler ignores its sender and args, so null is passed.
        /// </summary>
        public StatisticsSingleElementEditorModel(NumericPresentationManager npm,
                                            object element,
                                            IDomainDataSet domainDataSet,
                                            IProject project,
                                            IFeatureManager featureManager,
                                            IApplicationModel applicationModel)
            : base("StatisticsSingleElementEditorModel", npm, element)
        {
            m_domainDataSet = domainDataSet;
            m_project = project;
            m_featureManager = featureManager;
            m_applicationModel = applicationModel;
            ResultValueType_ValueSet(null, null);
        }

        /// <summary>
        /// Read-only view of the element's MinEventValue; Element must be a
        /// StatisticsSingleElement, or the cast throws.
        /// </summary>
        public double MinEventValue
        {
            get { return ((StatisticsSingleElement)Element).MinEventValue; }
        }

        /// <summary>
        /// Read-only view of the element's MinEventVolume, with the same cast as MinEventValue.
        /// </summary>
        public double MinEventVolume
        {
            get { return ((StatisticsSingleElement)Element).MinEventVolume; }
        }

        /// <summary>
        /// Category code of the element: 0 element, 1 node, 2 link, 3 pump, 4 catchment, 5
        /// senvOutfall, as the comments in GetVariableType label them. The setter writes the
        /// element directly and calls none of this class's handlers, so VariableType, StatsType and
        /// the units keep their values.
        /// </summary>
        public int ObjectType
        {
            get { return ((StatisticsSingleElement)Element).ObjectType; }
            set { ((StatisticsSingleElement)Element).ObjectType = value; }
        }

        /// <summary>
        /// Builds the fields in display order. Each choice field is configured through
        /// FieldDefinitions[Count - 1], so its settings must directly follow its own Add. Every
        /// list holds DictionaryEntryEx pairs that are shown by Key and stored by Value, so the
        /// element keeps only the integer code.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IField field = null;

            field = new ObjectAttributeModel(NewLabelAttributeDefinition(), Element, "Label");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            // Result type choice between 0 element and 1 system, from GetObjectType;
            // ResultType_ValueSet reacts to each change.
            field = new ObjectAttributeModel(NewResultTypeDefinition(), Element, "ResultType");
            FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetObjectType);
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += ResultType_ValueSet;
            
            // Element ID choice. GetElementLabel only ever offers the current element or a none
            // entry, so another element is chosen through the Select command added below, and
            // ElementID_ValueSet then derives ObjectType from it.
            field = new ObjectAttributeModel(NewIDAttributeDefinition(), Element, "ID");
            FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetElementLabel);
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
                new CommandItem(TextManager.Current["Select"], new SimpleCommand(SelectElement)));
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += ElementID_ValueSet;

            // Variable choice whose list depends on ObjectType; after a change,
            // ResultValueType_ValueSet corrects StatsType and resets the units.
            field = new ObjectAttributeModel(NewVariableTypeDefinition(), Element, "VariableType");
            FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetVariableType);
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += ResultValueType_ValueSet;

            // Time period and statistic type have no ValueSet handler. StatsType is corrected by
            // SetStatisticType whenever the object or variable changes.
            field = new ObjectAttributeModel(NewTimePeriodDefinition(), Element, "TimePeriod");
            FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetTimePeriod);

            // GetStatsType builds the statistic list from ObjectType and VariableType at the
            // moment the list is requested, so it always reflects the latest pair.
            field = new ObjectAttributeModel(NewStatsTypeDefinition(), Element, "StatsType");
            FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetStatsType);

            field = new ObjectAttributeModel(NewHasMinEventValueDefinition(), Element, "HasMinEventValue");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            // By this point NewMinEventValueDefinition has stored the attribute definition; the
            // unit-changing field is kept as well so that UpdateUnits can reach both.
            field = new ObjectAttributeModel(NewMinEventValueDefinition(), Element, "MinEventValue");
            MinValueFieldDefinition = new UnitChangingFieldDefinition(this, field, field.Name);
            FieldDefinitions.Add(MinValueFieldDefinition);
            
            field = new ObjectAttributeModel(NewHasMinEventVolumeDefinition(), Element, "HasMinEventVolume");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            // Same pattern as MinEventValue: both the attribute definition and the field are kept
            // for later unit and formatter changes.
            field = new ObjectAttributeModel(NewMinEventVolumeDefinition(), Element, "MinEventVolume");
            MinEventVolumeFieldDefinition = new UnitChangingFieldDefinition(this, field, "MinEventVolume");
            FieldDefinitions.Add(MinEventVolumeFieldDefinition);

            // Separation time field; its unit and formatter are fixed by
            // NewMinEventDeltaDefinition and never changed by UpdateUnits.
            field = new ObjectAttributeModel(NewMinEventDeltaDefinition(), Element, "SeperationTime");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
        }

        /// <summary>
        /// Names of element properties exposed to the base class; a new array is built on every
        /// get. PlotParameter and PlotPosition are listed even though no field is built for them
        /// here.
        /// </summary>
        protected override string[] ElementProperties
        {
            get { return new string[] {"ID", 
                                        "ObjectType", 
                                        "VariableType", 
                                        "SeperationTime", 
                                        "MinEventValue",
                                        "MinEventVolume",
                                        "PlotParameter",
                                        "TimePeriod",
                                        "PlotPosition",
                                        "StatsType",
                                        "HasMinEventValue",
                                        "HasMinEventVolume"}; }
        }

        /// <summary>
        /// String attribute with no unit or formatter; its last argument is the localized
        /// NewStatistics text.
        /// </summary>
        private IAttributeDefinition NewLabelAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("Label",
                             typeof(String),
                             string.Empty,
                             Unit.None,
                             ChoiceValidaterFactory.Current.None(),
                             "StatisticsLabel",
                             string.Empty,
                             null,
                             TextManager.Current["NewStatistics"]);

        }

        /// <summary>
        /// Int32 attribute with no unit. GetElementLabel treats an ID of 0 or below as no element
        /// and shows the none entry.
        /// </summary>
        private IAttributeDefinition NewIDAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("ID",
                             typeof(Int32),
                             string.Empty,
                             Unit.None,
                             ChoiceValidaterFactory.Current.None(),
                             "StatisticsId",
                             string.Empty,
                             null,
                             0);

        }

        private IAttributeDefinition NewObjectTypeDefinition()
        {
            return new DisconnectedAttributeDefinition("ObjectType",
                             typeof(Int32),
                             string.Empty,
                             Unit.None,
                             ChoiceValidaterFactory.Current.None(),
                             "StatisticsObjectType",
                             string.Empty,
                             null,
                             0);

        }

        /// <summary>
        /// Int32 code matched against GetObjectType, where 0 is element and 1 is system.
        /// </summary>
        private IAttributeDefinition NewResultTypeDefinition()
        {
            return new DisconnectedAttributeDefinition("ResultType",
                             typeof(Int32),
                             string.Empty,
                             Unit.None,
                             ChoiceValidaterFactory.Current.None(),
                             "StatisticsResultType",
                             string.Empty,
                             null,
                             0);

        }

        /// <summary>
        /// Int32 position in the per-category list from GetVariableType; values from 100 upward
        /// stand for pollutants.
        /// </summary>
        private IAttributeDefinition NewVariableTypeDefinition()
        {
            return new DisconnectedAttributeDefinition("VariableType",
                             typeof(Int32),
                             string.Empty,
                             Unit.None,
                             ChoiceValidaterFactory.Current.None(),
                             "StatisticsVariableType",
                             string.Empty,
                             null,
                             0);

        }

        private IAttributeDefinition NewHasMinEventValueDefinition()
        {
            return new DisconnectedAttributeDefinition("HasMinEventValue",
                             typeof(Boolean),
                             string.Empty,
                             Unit.None,
                             ChoiceValidaterFactory.Current.None(),
                             "HasMinEventValue",
                             string.Empty,
                             null,
                             false);
        }

        /// <summary>
        /// Created with the Flow formatter and Unit.None, then kept in MinValueAttributeDefinition
        /// so that ResultValueType_ValueSet can swap its storage unit for the chosen variable.
        /// </summary>
        private IAttributeDefinition NewMinEventValueDefinition()
        {
            MinValueAttributeDefinition = new UnitChangingDisconnectedAttributeDefinition("MinEventValue",
                             typeof(Double),
                             NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow),
                             Unit.None,
                             ChoiceValidaterFactory.Current.None(),
                             "MinEventValue",
                             string.Empty,
                             null,
                             (double)0);

            return MinValueAttributeDefinition;
        }

        private IAttributeDefinition NewHasMinEventVolumeDefinition()
        {
            return new DisconnectedAttributeDefinition("HasMinEventVolume",
                             typeof(Boolean),
                             string.Empty,
                             Unit.None,
                             ChoiceValidaterFactory.Current.None(),
                             "HasMinEventVolume",
                             string.Empty,
                             null,
                             false);
        }

        /// <summary>
        /// Starts in cubic feet with the volume formatter and is kept in
        /// MinEventVolumeAttributeDefinition, so its unit can follow the selected object and
        /// variable.
        /// </summary>
        private IAttributeDefinition NewMinEventVolumeDefinition()
        {
            MinEventVolumeAttributeDefinition = new UnitChangingDisconnectedAttributeDefinition("MinEventVolume",
                             typeof(Double),
                             NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeUnit),
                             Unit.CubicFeet,
                             ChoiceValidaterFactory.Current.None(),
                             "MinEventVolume",
                             string.Empty,
                             null,
                             (double)0);

            return MinEventVolumeAttributeDefinition;
        }

        /// <summary>
        /// Separation time is stored in hours and shown with the Time formatter. Unlike the two
        /// minimum-event values, it is never passed to UpdateUnits.
        /// </summary>
        private IAttributeDefinition NewMinEventDeltaDefinition()
        {
            return new DisconnectedAttributeDefinition("SeperationTime",
                             typeof(Double),
                             NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time),
                             Unit.Hours,
                             ChoiceValidaterFactory.Current.None(),
                             "SeperationTime",
                             string.Empty,
                             null,
                             (double)0);
        }

        /// <summary>
        /// Int32 code matched against GetTimePeriod: 0 event dependent, 1 daily, 2 monthly, 3
        /// annual.
        /// </summary>
        private IAttributeDefinition NewTimePeriodDefinition()
        {
            return new DisconnectedAttributeDefinition("TimePeriod",
                             typeof(Int32),
                             string.Empty,
                             Unit.None,
                             ChoiceValidaterFactory.Current.None(),
                             "StatisticsTimePeriod",
                             string.Empty,
                             null,
                             0);

        }

        private IAttributeDefinition NewPlotPositionDefinition()
        {
            return new DisconnectedAttributeDefinition("PlotPosition",
                             typeof(Int32),
                             string.Empty,
                             Unit.None,
                             ChoiceValidaterFactory.Current.None(),
                             "StatisticsPlotPosition",
                             string.Empty,
                             null,
                             0);

        }

        /// <summary>
        /// Int32 code matched against GetStatsType: 0–4 for mean, peak, total, duration and
        /// inter-event time, and 5–9 for concentration and load statistics.
        /// </summary>
        private IAttributeDefinition NewStatsTypeDefinition()
        {
            return new DisconnectedAttributeDefinition("StatsType",
                             typeof(Int32),
                             string.Empty,
                             Unit.None,
                             ChoiceValidaterFactory.Current.None(),
                             "StatisticsStatsType",
                             string.Empty,
                             null,
                             0);

        }

        /// <summary>
        /// Handles a new result type. Value 1, System in GetObjectType, forces ObjectType 4 and
        /// variable 0, then refreshes the units. Any other value re-derives ObjectType from the
        /// selected element ID. SetStatisticType runs last in both cases.
        /// </summary>
        private void ResultType_ValueSet(object sender, EventArgs args)
        {
            int resultType = ((StatisticsSingleElement)Element).ResultType;
            if (resultType == 1)
            {
                ((StatisticsSingleElement)Element).ObjectType = 4;
                ((StatisticsSingleElement)Element).VariableType = 0;
                // Units and formatters must follow the forced ObjectType 4 and variable 0; without
                // this call they would keep the previous element's unit.
                ResultValueType_ValueSet(sender, args);
            }
            else
            {
                // If the ID isn't in the domain data set, or its type isn't mapped, this returns
                // early and ObjectType keeps its old value.
                ElementID_ValueSet(sender, args);
            }
            // Needed because ElementID_ValueSet can return without calling it. When it has already
            // run, a second pass changes nothing, because every reset lands inside the allowed
            // range.
            SetStatisticType();
        }

        /// <summary>
        /// Recomputes everything that depends on ObjectType and VariableType. It corrects
        /// StatsType, then asks StatisticsElementPropertyLibrary for the storage unit and formatter
        /// tag of both the minimum value and the minimum event volume for that selection, looks
        /// each formatter up by tag in NumericPresentationManager, and applies them.
        /// </summary>
        private void ResultValueType_ValueSet(object sender, EventArgs args)
        {
            // StatsType is corrected first; the unit lookups below read only ObjectType and
            // VariableType, so the order between the two doesn't affect the units.
            SetStatisticType();

            int variableType = ((StatisticsSingleElement)Element).VariableType;
            StatsSelection sSel = new StatsSelection();
            // The integer ObjectType code is cast straight to ObjectCategoryEnum for the library
            // lookups.
            sSel.ObjectType = (ObjectCategoryEnum)(((StatisticsSingleElement)Element).ObjectType);
            sSel.VariableType = variableType;

            Unit storageUnit = StatisticsElementPropertyLibrary.GetVariableUnit(sSel);
            string numericFormatTag = StatisticsElementPropertyLibrary.GetVariableNumericFormatterName(sSel);
            NumericFormatter numericFormatter = NumericPresentationManager[numericFormatTag];

            // MinEventValue takes the unit and formatter the library gives for the variable
            // itself, while MinEventVolume below takes the separate minimum-event-volume ones for
            // the same selection.
            UpdateUnits(MinValueAttributeDefinition, MinValueFieldDefinition, storageUnit, numericFormatter);

            storageUnit = StatisticsElementPropertyLibrary.GetMinimumEventVolumeUnit(sSel);
            numericFormatTag = StatisticsElementPropertyLibrary.GetMinimumEventVolumeNumericFormatterName(sSel);
            numericFormatter = NumericPresentationManager[numericFormatTag];
            UpdateUnits(MinEventVolumeAttributeDefinition, MinEventVolumeFieldDefinition, storageUnit, numericFormatter);
        }

        /// <summary>
        /// Resets StatsType when it falls outside the range allowed for the current category and
        /// variable, reading all three values before any write. ObjectType is cast to
        /// ObjectCategoryEnum, and categories not listed in the switch leave StatsType untouched.
        /// </summary>
        private void SetStatisticType()
        {
            ObjectCategoryEnum objectType = (ObjectCategoryEnum)((StatisticsSingleElement)Element).ObjectType;
            int variableType = ((StatisticsSingleElement)Element).VariableType;
            int statsType = ((StatisticsSingleElement)Element).StatsType;

            switch (objectType)
            {
                // System: variables 2 and 12 allow only 0 or 1, so StatsType 3 becomes 0. Other
                // variables allow 0 to 4, so StatsType 6 becomes 0.
                case ObjectCategoryEnum.System:
                    switch (variableType)
                    {
                        case 2:
                        case 12:
                            if (statsType > 1)
                                ((StatisticsSingleElement)Element).StatsType = 0;
                            break;
                        default:
                            if (statsType >= 5)
                                ((StatisticsSingleElement)Element).StatsType = 0;
                            break;

                    }
                    break;

                // Catchment and Link: pollutant variables (100 and up) need a statistic of 5 or
                // more, so StatsType 2 becomes 5. Other variables need one below 5, so StatsType 7
                // becomes 0.
                case ObjectCategoryEnum.Catchment:
                case ObjectCategoryEnum.Link:
                    if (variableType >= 100)
                    {
                        if (statsType < 5)
                            ((StatisticsSingleElement)Element).StatsType = 5;
                    }
                    else
                    {
                        if (statsType >= 5)
                            ((StatisticsSingleElement)Element).StatsType = 0;
                    }
                    break;

                // Node and AirValve: variables below 2 and pollutants allow 0 or 1, while
                // variables 2 to 99 allow 0 to 5. With variable 3, StatsType 5 stays and 6 becomes
                // 0.
                case ObjectCategoryEnum.Node:
                case ObjectCategoryEnum.AirValve:
                    if (variableType < 2 || variableType >= 100)
                    {
                        if (statsType > 1)
                            ((StatisticsSingleElement)Element).StatsType = 0;
                    }
                    else if (variableType >= 2 && variableType < 100)
                    {
                        if (statsType > 5)
                            ((StatisticsSingleElement)Element).StatsType = 0;
                    }
                    break;

                // Pump allows 0 to 4 for every variable.
                case ObjectCategoryEnum.Pump:
                    if (statsType >= 5)
                        ((StatisticsSingleElement)Element).StatsType = 0;
                    break;
            }
        }
        
        /// <summary>
        /// Derives ObjectType from the domain type of the chosen element. Unknown IDs and unmapped
        /// types return without any change. When the category changes, VariableType is reset to 0
        /// because variable codes are positions in a per-category list; moving from type 3
        /// (category 2) to type 68 (category 3), for example, clears the variable.
        /// </summary>
        private void ElementID_ValueSet(object sender, EventArgs args)
        {
            int elementID = ((StatisticsSingleElement)Element).ID;
            if (!DomainDataSet.Exists(elementID))
                return;

            // Category before the change, compared after the switch to detect a real change.
            int objectType = ((StatisticsSingleElement)Element).ObjectType;
            int elemType = DomainDataSet.DomainElementTypeID(elementID);
            // Maps each domain type to a category code. This is the same set of types that
            // SelectElement allows in the pick, so a picked element never reaches the default
            // case.
            switch (elemType)
            {
                case 6:
                    ((StatisticsSingleElement)Element).ObjectType = 0;
                    break;

                case 1:
                case 2:
                case 5:
                case 7:
                case 9:
                case 12:
                case 13:
                case 15:
                case 26:
                case 800:
                    ((StatisticsSingleElement)Element).ObjectType = 1;
                    break;

                case 301:
                    ((StatisticsSingleElement)Element).ObjectType = 5;
                    break;

                case 3:
                case 4:
                case 14:
                case 24:
                    ((StatisticsSingleElement)Element).ObjectType = 2;
                    break;

                case 68:
                case 72:
                    ((StatisticsSingleElement)Element).ObjectType = 3;
                    break;

                // Other types leave the element untouched and skip the unit refresh below.
                default:
                    return;
            }
            // The variable is reset only when the category actually changed, so picking another
            // element of the same category keeps the chosen variable.
            if (objectType != ((StatisticsSingleElement)Element).ObjectType)
            {
                ((StatisticsSingleElement)Element).VariableType = 0;
            }
            // Refreshes StatsType, units and formatters for the new category and variable.
            ResultValueType_ValueSet(sender, args);
        }
        
        /// <summary>
        /// Applies a storage unit to an attribute definition and a formatter to its field. Both
        /// must already have been created by InitializeFieldDefinitions.
        /// </summary>
        private void UpdateUnits(UnitChangingDisconnectedAttributeDefinition attributeDefinition, 
            UnitChangingFieldDefinition fieldDefinition, 
            Unit storageUnit, 
            NumericFormatter numericFormatter)
        {
            attributeDefinition.SetStorageUnit(storageUnit);
            fieldDefinition.SetNumericFormatter(numericFormatter);
        }
        
        /// <summary>
        /// Fixed two-entry list for ResultType; value 1 is what ResultType_ValueSet treats as
        /// System.
        /// </summary>
        private IList GetObjectType(IFieldDefinition fd, int id)
        {
            IList typeList = new ArrayList(4);
            typeList.Add(new DictionaryEntryEx(TextManager.Current["Element"], 0));
            typeList.Add(new DictionaryEntryEx(TextManager.Current["System"], 1));
            return typeList;
        }

        /// <summary>
        /// Builds the single-entry list for the ID field. When ObjectType is 4, or the ID is 0,
        /// negative or absent, the entry is the localized none text with value 0. Otherwise the
        /// label comes from the element's manager, found by its domain type, and is formatted by
        /// ModelingElementManagerWrapper with the project's identifier format, with the ID as its
        /// value.
        /// </summary>
        private IList GetElementLabel(IFieldDefinition fd, int id)
        {
            StatisticsSingleElement element = (StatisticsSingleElement)Element;

            IList typeList = new ArrayList(1);
            if (element.ObjectType != 4)
            {
                if (element.ID > 0 &&
                    DomainDataSet.Exists(element.ID))
                {
                    // The manager is chosen by the element's own domain type, so that
                    // mgr.Element(element.ID) below can find the element.
                    IModelingElementManager mgr = DomainDataSet.DomainElementManager(DomainDataSet.DomainElementTypeID(element.ID));
                    ModelingElementManagerWrapper mgrWrapper = 
                        new ModelingElementManagerWrapper(mgr, true, null, Project.Options.ElementIdentifierFormat);
                                                                                
                    IModelingElement mElement = mgr.Element(element.ID);
                    string labelWithoutPrefix = mElement.Label;

                    typeList.Add(new DictionaryEntryEx(mgrWrapper.DisplayLabel(
                            element.ID, labelWithoutPrefix), element.ID));
                }
                else
                {
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["nonWithBrachets"], 0));
                }
            }
            else
            {
                typeList.Add(new DictionaryEntryEx(TextManager.Current["nonWithBrachets"], 0));
            }
            return typeList;
        }

        /// <summary>
        /// Variable list for the current ObjectType. Values are positions in each category's list,
        /// starting at 0, except category 5, whose only fixed entry is Head with value 1, the same
        /// code as a node's Head. Categories 0, 1, 2 and 5 append pollutants from 100 up; 3 and 4
        /// don't. An unknown ObjectType gives an empty list.
        /// </summary>
        private IList GetVariableType(IFieldDefinition fd, int id)
        {
            StatisticsSingleElement element = (StatisticsSingleElement)Element;

            IList typeList = new ArrayList();
            switch (element.ObjectType)
            {
                case 0: // element
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["Precipitation"], 0));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["SnowDepth"], 1));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["Losses"], 2));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["Runoff"], 3));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["GWFlow"], 4));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["GWElev"], 5));
                    AddPolutantsToList(typeList);
                    break;
                case 1: // node
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["Depth"], 0));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["Head"], 1));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["Volume"], 2));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["LateralInflow"], 3));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["TotalInflow"], 4));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["Flooding"], 5));
                    AddPolutantsToList(typeList);
                    break;
                case 5: // senvOutfall
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["Head"], 1));
                    AddPolutantsToList(typeList);
                    break;
                case 2: // link
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["Flow"], 0));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["Depth"], 1));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["Velocity"], 2));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["FroudeNo"], 3));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["Capacity"], 4));
                    AddPolutantsToList(typeList);
                    break;
                case 3: // pump
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["Head"], 0));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["Discharge"], 1));
                    break;
                case 4: // catchment
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["Temperature"], 0));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["Precipitation"], 1));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["SnowDepth"], 2));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["Losses"], 3));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["Runoff"], 4));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["DWInflow"], 5));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["GWInflow"], 6));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["IIInflow"], 7));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["DirectInflow"], 8));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["TotalInflow"], 9));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["Flooding"], 10));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["Outflow"], 11));
                    typeList.Add(new DictionaryEntryEx(TextManager.Current["Storage"], 12));
                    break;
            }
            return typeList;
        }

        /// <summary>
        /// Appends one entry per pollutant, valued 100 plus its position, but only when the active
        /// scenario's IxsalioProductEngine options report engine type 1. With two pollutants the
        /// entries get 100 and 101. The code is a position, not an ID, so it names a pollutant only
        /// through the order ElementIDs returns.
        /// </summary>
        private void AddPolutantsToList(IList elementList)
        {
            // add pollutants if any have been set up in the project
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID);
            // Calculation options ID of the active scenario for that engine; the EngineType field
            // below is read for this ID.
            int calcID = scenario.CalculationOptionsID("IxsalioProductEngine");
            IField field = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("EngineType");
            CivilStormDynamicEngine_EngineTypeEnum engineType = (CivilStormDynamicEngine_EngineTypeEnum)field.GetValue(calcID);

            if ((int)engineType == 1)
            {
                ISupportElementManager transElemManager = DomainDataSet.SupportElementManager((int)SupportElementType.PollutantElementManager);

                // An empty pollutant manager adds nothing, so the list keeps only the fixed
                // variables.
                if (transElemManager.Count > 0)
                {
                    IField labelField = transElemManager.ModelingElementField("Label");
                    HmIDCollection keys = transElemManager.ElementIDs();
                    for (int i = 0; i < keys.Count; i++)
                    {
                        elementList.Add(new DictionaryEntryEx((string)labelField.GetValue(keys[i]), 100 + i));
                    }
                }
            }
        }

        /// <summary>
        /// Fixed list of four time periods with codes 0 to 3; it doesn't depend on the element.
        /// </summary>
        private IList GetTimePeriod(IFieldDefinition fd, int id)
        {
            IList timeList = new ArrayList(4);
            timeList.Add(new DictionaryEntryEx(TextManager.Current["EventDependent"], 0));
            timeList.Add(new DictionaryEntryEx(TextManager.Current["Daily"], 1));
            timeList.Add(new DictionaryEntryEx(TextManager.Current["Monthly"], 2));
            timeList.Add(new DictionaryEntryEx(TextManager.Current["Annual"], 3));
            return timeList;
        }
        
        /// <summary>
        /// Statistic list for the current ObjectType and VariableType. Codes are fixed by the
        /// AddStatistic helpers, from Mean 0 through TotalLoad 9, so an entry keeps its code in
        /// whichever list it appears. Five-entry lists hold 0–4, two-entry ones 0–1 and
        /// concentration/load lists 5–9. Unknown combinations give an empty list.
        /// </summary>
        private IList GetStatsType(IFieldDefinition fd, int id)
        {
            StatisticsSingleElement element = (StatisticsSingleElement)Element;

            IList typeList = new ArrayList();
            switch (element.ObjectType)
            {
                case 0:  // element
                    switch (element.VariableType)
                    {
                        case 0:	//Precipitation
                        case 1:	//SnowDepth
                        case 2:	//Losses
                        case 3:	//Runoff
                        case 4:	//Groundwater Flow
                        case 5:	//Groundwater Elev
                            typeList = new ArrayList(5);
                            AddStatisticMean(typeList);
                            AddStatisticPeak(typeList);
                            AddStatisticTotal(typeList);
                            AddStatisticDuration(typeList);
                            AddStatisticInterEventTime(typeList);
                            break;
                        // For category 0, pollutant variables (100 and up) get the concentration
                        // and load statistics.
                        default:
                            typeList = new ArrayList(5);
                            AddStatisticMeanConcen(typeList);
                            AddStatisticPeakConcen(typeList);
                            AddStatisticMeanLoad(typeList);
                            AddStatisticPeakLoad(typeList);
                            AddStatisticTotalLoad(typeList);
                            break;
                    }
                    break;
                case 1:  // node
                case 5:  // senvOutfall
                    switch (element.VariableType)
                    {
                        case 0:	//Depth
                        case 1:	//Head
                            typeList = new ArrayList(2);
                            AddStatisticMean(typeList);
                            AddStatisticPeak(typeList);
                            break;
                        case 2:	//Volume
                        case 3:	//LateralInflow
                        case 4:	//TotalInflow
                        case 5:	//Flooding
                            typeList = new ArrayList(5);
                            AddStatisticMean(typeList);
                            AddStatisticPeak(typeList);
                            AddStatisticTotal(typeList);
                            AddStatisticDuration(typeList);
                            AddStatisticInterEventTime(typeList);
                            break;
                        // For categories 1 and 5, pollutants and any other codes get only mean and
                        // peak.
                        default:
                            typeList = new ArrayList(2);
                            AddStatisticMean(typeList);
                            AddStatisticPeak(typeList);
                            break;
                    }
                    break;
                case 2:  // link
                    switch (element.VariableType)
                    {
                        case 0:	//Flow
                            typeList = new ArrayList(5);
                            AddStatisticMean(typeList);
                            AddStatisticPeak(typeList);
                            AddStatisticTotal(typeList);
                            AddStatisticDuration(typeList);
                            AddStatisticInterEventTime(typeList);
                            break;
                        case 1:	//Depth
                        case 2:	//Velocity
                        case 3:	//Froude
                        case 4:	//Capacity
                            typeList = new ArrayList(2);
                            AddStatisticMean(typeList);
                            AddStatisticPeak(typeList);
                            break;
                        // For links, pollutant variables get the concentration and load
                        // statistics.
                        default:
                            typeList = new ArrayList(5);
                            AddStatisticMeanConcen(typeList);
                            AddStatisticPeakConcen(typeList);
                            AddStatisticMeanLoad(typeList);
                            AddStatisticPeakLoad(typeList);
                            AddStatisticTotalLoad(typeList);
                            break;
                    }
                    break;
                case 3:  // pump
                    switch (element.VariableType)
                    {
                        case 0:	//Head
                            typeList = new ArrayList(2);
                            AddStatisticMean(typeList);
                            AddStatisticPeak(typeList);
                            break;
                        case 1:	//Flow
                            typeList = new ArrayList(5);
                            AddStatisticMean(typeList);
                            AddStatisticPeak(typeList);
                            AddStatisticTotal(typeList);
                            AddStatisticDuration(typeList);
                            AddStatisticInterEventTime(typeList);
                            break;
						// Pump has no pollutant entries; any other code gets an empty list.
						default:
                            typeList = new ArrayList(0);
                            break;
                    }
                    break;
                case 4:  // catchment
                    switch (element.VariableType)
                    {
                        case 0:	//Temperature
                        case 1:	//Precipitation
                        case 3:	//Losses
                        case 4:	//Runoff
                        case 5:	//DWInflow
                        case 6:	//GWInflow
                        case 7:	//IIInflow
                        case 8:	//DirectInflow
                        case 9:	//TotalInflow
                        case 10:	//Flooding
                        case 11:	//Outflow
                            typeList = new ArrayList(5);
                            AddStatisticMean(typeList);
                            AddStatisticPeak(typeList);
                            AddStatisticTotal(typeList);
                            AddStatisticDuration(typeList);
                            AddStatisticInterEventTime(typeList);
                            break;
                        case 2:	//SnowDepth
                        case 12:	//Storage
                            typeList = new ArrayList(2);
                            AddStatisticMean(typeList);
                            AddStatisticPeak(typeList);
                            break;
                        // Category 4 codes outside 0 to 12 get an empty list.
                        default:
                            typeList = new ArrayList(0);
                            break;
                    }
                    break;
            }
            return typeList;
        }

        /// <summary>
        /// Each helper appends one localized entry with a fixed code that StatsType stores and that
        /// SetStatisticType compares against.
        /// </summary>
        private void AddStatisticMean(IList statsTypeList)
        {
            statsTypeList.Add(new DictionaryEntryEx(TextManager.Current["Mean"], 0));
        }

        private void AddStatisticPeak(IList statsTypeList)
        {
            statsTypeList.Add(new DictionaryEntryEx(TextManager.Current["Peak"], 1));
        }

        private void AddStatisticTotal(IList statsTypeList)
        {
            statsTypeList.Add(new DictionaryEntryEx(TextManager.Current["Total"], 2));
        }

        private void AddStatisticDuration(IList statsTypeList)
        {
            statsTypeList.Add(new DictionaryEntryEx(TextManager.Current["Duration"], 3));
        }

        private void AddStatisticInterEventTime(IList statsTypeList)
        {
            statsTypeList.Add(new DictionaryEntryEx(TextManager.Current["InterEventTime"], 4));
        }

        private void AddStatisticMeanConcen(IList statsTypeList)
        {
            statsTypeList.Add(new DictionaryEntryEx(TextManager.Current["MeanConcen"], 5));
        }

        private void AddStatisticPeakConcen(IList statsTypeList)
        {
            statsTypeList.Add(new DictionaryEntryEx(TextManager.Current["PeakConcen"], 6));
        }

        private void AddStatisticMeanLoad(IList statsTypeList)
        {
            statsTypeList.Add(new DictionaryEntryEx(TextManager.Current["MeanLoad"], 7));
        }

        private void AddStatisticPeakLoad(IList statsTypeList)
        {
            statsTypeList.Add(new DictionaryEntryEx(TextManager.Current["PeakLoad"], 8));
        }

        private void AddStatisticTotalLoad(IList statsTypeList)
        {
            statsTypeList.Add(new DictionaryEntryEx(TextManager.Current["TotalLoad"], 9));
        }

        /// <summary>
        /// Starts a pick on the ID field, limited to the same domain types that ElementID_ValueSet
        /// maps to a category.
        /// </summary>
        private void SelectElement()
        {
            DoSelectionSinglePick(
                "ID",
                6,
                1,
                2,
                9,
                15,
                12,
                7,
                13,
                3,
                4,
                14,
                5,
                68,
                301,
                72,
                800,
                24,
                26);
        }

        /// <summary>
        /// Starts a single pick: creates a SelectionSinglePick for the field and allowed types,
        /// listens for its end, raises SelectionStarted, shows the select form and asks the feature
        /// manager to pick. Each call replaces m_selectionSinglePick.
        /// </summary>
        private void DoSelectionSinglePick(string astringFieldname, params int[] avalidTypeIds)
        {
            m_selectionSinglePick = new SelectionSinglePick(
                DomainDataSet,
                this,
                astringFieldname,
                0,
                avalidTypeIds);

            // add local select complete listener...
            m_selectionSinglePick.SelectionEnded += HandleSelectionEnded;

            // RaiseSelectionStarted
            if (SelectionStarted != null)
            {
                SelectionStarted(this, EventArgs.Empty);
            }

            // show the select form
            System.Windows.Forms.Form selectForm = new SelectFromDrawingAssistanceForm(
                m_selectionSinglePick, ((GraphicalApplicationModel)ApplicationModel).FeatureManager);
            // Show is modeless, so control returns here and the pick starts while the form stays
            // open.
            selectForm.Show();

            // start the single pick
            if (ApplicationModel.Context.IsAutoCADObserving)
            {
                // The end of the pick is reported through HandleSelectionEnded, subscribed above.
                FeatureManager.DoSinglePick(m_selectionSinglePick, false, TextManager.Current["SinglePickSelectionLabel"]);
            }
            else
            {
                FeatureManager.DoSinglePick(m_selectionSinglePick, false, TextManager.Current["SinglePickSelectionLabel"]);
            }
        }

        /// <summary>
        /// Raises SelectionEnded, then detaches from the current pick. Removing through a new
        /// delegate instance works because delegates compare by target and method.
        /// </summary>
        private void HandleSelectionEnded(object sender, SelectionEndedEventArgs args)
        {
            // RaiseSelectionEnded
            if (SelectionEnded != null)
            {
                SelectionEnded(this, EventArgs.Empty);
            }

            if (m_selectionSinglePick != null)
            {
                m_selectionSinglePick.SelectionEnded -= new SelectionEndedEventHandler(HandleSelectionEnded);
            }
        }

        /// <summary>
        /// Private accessors over the constructor arguments; the four below hold the unit-changing
        /// definitions.
        /// </summary>
        private IProject Project
        {
            get { return m_project; }
        }
        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }
        private IFeatureManager FeatureManager
        {
            get { return m_featureManager; }
        }
        private IApplicationModel ApplicationModel
        {
            get { return m_applicationModel; }
        }
        /// <summary>
        /// Set by NewMinEventValueDefinition and read by ResultValueType_ValueSet.
        /// </summary>
        private UnitChangingDisconnectedAttributeDefinition MinValueAttributeDefinition
        {
            get { return m_minValueAttributeDefinition; }
            set { m_minValueAttributeDefinition = value; }
        }
        private UnitChangingFieldDefinition MinValueFieldDefinition
        {
            get { return m_minValueFieldDefinition; }
            set { m_minValueFieldDefinition = value; }
        }
        private UnitChangingDisconnectedAttributeDefinition MinEventVolumeAttributeDefinition
        {
            get { return m_minEventVolumeAttributeDefinition; }
            set { m_minEventVolumeAttributeDefinition = value; }
        }
        private UnitChangingFieldDefinition MinEventVolumeFieldDefinition
        {
            get { return m_minEventVolumeFieldDefinition; }
            set { m_minEventVolumeFieldDefinition = value; }
        }
    }
}
