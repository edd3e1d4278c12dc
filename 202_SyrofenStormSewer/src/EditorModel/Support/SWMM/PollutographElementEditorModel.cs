/*
 * Builds the editing model for a pollutograph support element, plus a list view and a
 * single-element report view. Unlike the usual hook, the overridden InitializeFieldDefinitions
 * does nothing; the fields are created by InitializeFieldDefinitionsImpl, called from the
 * constructor. The fields are the label, a pollutant choice drawn from the pollutant element
 * manager, the constituent inflow type registered twice, a mass units conversion factor, and two
 * curve tables: time against mass rate and time against concentration. Both curves always exist in
 * FieldDefinitions, and ReportFieldDefinitions uses the current inflow type to pick which one a
 * report shows.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewer.EditorModel.Collections.SWMM;

namespace Syrofen.StormSewer.EditorModel.Support.SWMM
{
    #region Editor Model

    public class PollutographElementEditorModel : GraphicalSupportElementEditorModelBase
    {
        private ICommandItem m_commandItem;
        
        #region Constructors

        public PollutographElementEditorModel(IModelingElementManager manager,
                                                NumericPresentationManager npm,
                                                SupportElementEventChannel channel,
                                                UndoManager undomanager, IApplicationModel aapplicationmodel)
            : base("PollutographElementEditorModel", 19, manager, npm, channel, undomanager, aapplicationmodel)
        {
            // FieldDefinitions gets these entries only here, after the base constructor has
            // returned, because the InitializeFieldDefinitions override is empty.
            InitializeFieldDefinitionsImpl();
        }
        
        #endregion

        #region Public Functions

        /// <summary>
        /// create and return a newly initialized CollectionDomainFieldDefinition of domain type TimeMass
        /// </summary>
        /// <returns></returns>
        public CollectionDomainFieldDefinition NewTimeMassRateCollection()
        {
            // Each call returns a new definition bound to the TimeMassCurve attribute, a separate
            // instance from the one held in FieldDefinitions.
            return NewTimeMassRateCollectionFieldDefinition();
        }

        /// <summary>
        /// create and return a newly initialized CollectionDomainFieldDefinition of domain type TimeConcentration
        /// </summary>
        /// <returns></returns>
        public CollectionDomainFieldDefinition NewTimeConcentrationCollection()
        {
            // Like NewTimeMassRateCollection, but bound to the TimeConcentrationCurve attribute;
            // each call returns a new instance.
            return NewTimeConcentrationCollectionFieldDefinition();
        }

        /// <summary>
        /// get the list of field definations to be shown in the report
        /// </summary>
        /// <returns></returns>
        public override IList ReportFieldDefinitions()
        {
            // The first three entries appear for every inflow type.
            IList fieldDefinations = new ArrayList(FieldDefinitions.Count);

            fieldDefinations.Add(FieldDefinitionNamed("Label"));
            fieldDefinations.Add(FieldDefinitionNamed("ConstituentInflowType"));
            fieldDefinations.Add(FieldDefinitionNamed("Pollutograph_PollutantID"));
            // The current element's inflow type decides the rest. MassType adds the conversion
            // factor and the mass curve, for 5 entries. ConcentrationType adds only the
            // concentration curve, for 4 entries. Any other value leaves just the three common
            // ones.
            ConstituentInflowTypeEnum inflowType = (ConstituentInflowTypeEnum)BindingFieldDefinitionNamed("ConstituentInflowType").Value;
            switch (inflowType)
            {
                case ConstituentInflowTypeEnum.MassType:
                    {
                        fieldDefinations.Add(FieldDefinitionNamed("MassType_MassUnitsConversionFactor"));
                        fieldDefinations.Add(FieldDefinitionNamed("TimeMassCurve"));
                        break;
                    }
                case ConstituentInflowTypeEnum.ConcentrationType:
                    {
                        fieldDefinations.Add(FieldDefinitionNamed("TimeConcentrationCurve"));
                        break;
                    }
            }
            return fieldDefinations;
        }

        #endregion

        #region Overriden Method

        public override string ElementLabel
        {
            get
            {
                // The label is read from the Label definition at the current Position, so it
                // follows Position rather than being stored in the model.
                IPositioningFieldDefinition labelFieldDefinition = (IPositioningFieldDefinition)FieldDefinitionNamed("Label");
                return (string)labelFieldDefinition.GetValueAt(Position);
            }
        }

        protected override string NextElementLabel()
        {
            // Untitled names are built from the localized pollutograph manager text, with the
            // manager passed along.
            return UntitledNameLibrary.NewElementLabel(TextManager.Current["PollutographElementManager"], Manager);
        }

        protected override void InitializeFieldDefinitions()
        {
        }

        protected void InitializeFieldDefinitionsImpl()
        {
            IEditField objectField = null;
            
            // Name 
            FieldDefinitions.Add(FieldDefinitionFactory.NewLabelFieldDefinition(this, Manager));

            // POLLUTOGRAPH_POLLUTANT_ID
            objectField = AttributeNamed("Pollutograph_PollutantID");
            // Pollutant choices come from the pollutant support element manager of the same domain
            // data set. Their labels use the project's element identifier format.
            ISupportElementManager supportElementManager = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.PollutantElementManager);
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(objectField.Name, this, objectField, supportElementManager, 
                Project.Options.ElementIdentifierFormat));
            if (m_commandItem != null)
            {
                ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(m_commandItem);
            }

            // CONSTITUENT_INFLOW_TYPE
            objectField = AttributeNamed("ConstituentInflowType");
            // The inflow type is registered twice from the same attribute. First comes a choice
            // definition under its own name, which ReportFieldDefinitions reads. Second comes an
            // enum-typed definition with an Enum suffix, which the list view column uses.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(objectField.Name,
                this,
                objectField as IEnumeratedField));

            // Backing this definition with ConstituentInflowTypeEnum ties its values to the enum
            // that ReportFieldDefinitions switches on. The key is lower-cased with the invariant
            // culture, so it does not change with the user's locale.
            FieldDefinitions.Add(new EnumeratedChoiceDomainFieldDefinition(this,
                                                        objectField,
                                                        objectField.Name + "Enum",
                                                        objectField.DefaultValue,
                                                        typeof(ConstituentInflowTypeEnum),
                                                        "ConstituentInflowType".ToLower(CultureInfo.InvariantCulture)));

            // TIME_MASS_MASSUNITSCONVERSION
            objectField = AttributeNamed("MassType_MassUnitsConversionFactor");
            // The conversion factor's display formatter is found through its domain field type's
            // NumericFormatterName.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                  objectField,
                                                                  objectField.Name,
                                                                  objectField.DefaultValue,
                                                                  NumericPresentationManager[(objectField as IDomainField).FieldType.NumericFormatterName]));

            // time rate curve
            FieldDefinitions.Add(NewTimeMassRateCollectionFieldDefinition());
            // Both curve tables are added whatever the inflow type. The report, not the field
            // list, chooses which one is shown.
            FieldDefinitions.Add(NewTimeConcentrationCollectionFieldDefinition());
        }

        private CollectionDomainFieldDefinition NewTimeMassRateCollectionFieldDefinition()
        {
            // Rows of this table are edited through PollutographMassCurveTableEditorModel. The
            // attribute name is used both as the definition name and as the final argument.
            IEditField objectField = AttributeNamed("TimeMassCurve");
            return new CollectionDomainFieldDefinition(objectField.Name,
                                                      typeof(PollutographMassCurveTableEditorModel),
                                                      this,
                                                      NumericPresentationManager,
                                                      objectField,
                                                      objectField.Name);
        }

        private CollectionDomainFieldDefinition NewTimeConcentrationCollectionFieldDefinition()
        {
            // Same shape as the mass curve, but rows are edited through
            // PollutographConcentrationCurveTableEditorModel.
            IEditField objectField = AttributeNamed("TimeConcentrationCurve");
            return new CollectionDomainFieldDefinition(objectField.Name,
                                                      typeof(PollutographConcentrationCurveTableEditorModel),
                                                      this,
                                                      NumericPresentationManager,
                                                      objectField,
                                                      objectField.Name);
        }
        #endregion
    }

    #endregion

    #region List View

    public class PollutographListViewEditorModel : PollutographElementEditorModel
    {
        #region Constructors

        public PollutographListViewEditorModel(int id, IModelingElementManager manager,
                                                NumericPresentationManager npm,
                                                SupportElementEventChannel channel,
                                                UndoManager undomanager, IApplicationModel aapplicationmodel)
            : base(manager, npm, channel, undomanager, aapplicationmodel)
        {
            // Columns are built only here, after the base constructor has filled FieldDefinitions.
            // The guards in InitializeColumnDefinitions make any further call do nothing.
            InitializeColumnDefinitions();
            Position = InitializePositionFromID(id);
        }

        public override int GetIndexOfImageAt(int aposition)
        {
            // Every row uses image index 0, whatever the position.
            return 0;
        }

        #endregion

        #region Overridden Functions

        protected override void InitializeColumnDefinitions()
        {
            // FieldDefinitions stays empty until InitializeFieldDefinitionsImpl runs, so any
            // earlier call returns without adding columns.
            if (FieldDefinitions.Count == 0) // Hasn't been initialized
            {
                return;
            }
            // Once columns exist, further calls return here, so the two columns are never added
            // twice.
            if (ColumnDefinitions.Count > 0)
            {
                return;
            }
            // The list shows the label and the enum-backed inflow type, each 15 wide. The column
            // uses the Enum-suffixed definition, not the plain choice.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ConstituentInflowTypeEnum"), 15));

        }

        #endregion
    }

    #endregion

    #region Report View

    public class PollutographReportEditorModel : PollutographElementEditorModel,
                                          IReportEditorModelEx
    {
        #region Constructors

        public PollutographReportEditorModel(IModelingElementManager manager,
                                                    NumericPresentationManager npm,
                                                    SupportElementEventChannel channel,
                                                    UndoManager undomanager,
                                                    IApplicationModel aapplicationmodel, int aintId, ICommandItem acommandItem)
            : base(manager, npm, channel, undomanager, aapplicationmodel)
        {
            ElementIds.Add(aintId); // Single-element
            Position = 0;
        }

        #endregion

        public override ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
        {
            // Returns null for any ids, so no element results section is produced.
            return null;
        }

        /// <summary>
        /// Supplies a fresh, empty id collection, so the one id the constructor adds is the only
        /// element the report holds, and Position 0 refers to it.
        /// </summary>
        protected override void InitializeElementIds()
        {
            ElementIds = new HmIDCollection();
        }
    }

    #endregion
}
