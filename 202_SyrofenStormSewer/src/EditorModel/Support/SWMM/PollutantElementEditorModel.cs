/*
 * Builds the editing model for a pollutant support element, plus a list view and a single-element
 * report view that reuse it. The base model's InitializeFieldDefinitions hook fills
 * FieldDefinitions with these fields: the label, four unitized concentration and coefficient
 * fields, a co-pollutant reference, the co-fraction, a computation-units choice and the snow-only
 * flag. The views keep that field list and change only columns, positioning or the element set.
 * Edits pass through HandleValueSet, which stores a co-pollutant value of 0 as null on the
 * underlying attribute.
 */
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.StormSewer.Library;

namespace Syrofen.StormSewer.EditorModel.Support.SWMM
{
    #region Editor Model

    public class PollutantElementEditorModel : GraphicalSupportElementEditorModelBase
    {
        #region Constructors

        public PollutantElementEditorModel(string astringName,
                                           int aintElementTypeId,
                                           IModelingElementManager amanager,
                                           NumericPresentationManager npm,
                                           SupportElementEventChannel channel,
                                           UndoManager undomanager,
                                           IApplicationModel aapplicationmodel)
            : base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel) { }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Each numeric attribute is wrapped in a UnitizedDomainFieldDefinition. Its formatter is
        /// looked up by the attribute's own NumericFormatterName, so display units follow the
        /// domain field type rather than being fixed here. The order of the Add calls is the order
        /// of FieldDefinitions.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            FieldDefinitions.Add(NewLabelFieldDefinition(this));

            IEditField objectField = null;

            objectField = AttributeNamed("Pollutant_RainConcentration");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                  objectField,
                                                                  objectField.Name,
                                                                  objectField.DefaultValue,
                                                                  NumericPresentationManager[((IDomainField)objectField).FieldType.NumericFormatterName]));

            objectField = AttributeNamed("Pollutant_GroundWaterConcentration");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                  objectField,
                                                                  objectField.Name,
                                                                  objectField.DefaultValue,
                                                                  NumericPresentationManager[((IDomainField)objectField).FieldType.NumericFormatterName]));

            objectField = AttributeNamed("Pollutant_PollutantDecayCoefficient");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                  objectField,
                                                                  objectField.Name,
                                                                  objectField.DefaultValue,
                                                                  NumericPresentationManager[((IDomainField)objectField).FieldType.NumericFormatterName]));        

            objectField = AttributeNamed("Pollutant_CoPollutant");
            // The co-pollutant is a reference to another support element. The reference commands
            // get this model's ElementId through a lambda, so the id is read when a command runs,
            // not when the definition is built. The statement that follows clears
            // ExtraEditCommands on the last entry of FieldDefinitions. That entry is this
            // definition only because nothing is added in between.
            FieldDefinitions.Add(GenericFieldDefinitionFactory.NewDomainFieldDefinition(this,
                                                                       NumericPresentationManager,
                                                                       Project,
                                                                       objectField as IDomainField,
                                                                       GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(objectField,Project.ProjectManager.ApplicationModel,new ElementIdDelegate(()=>ElementId),this)));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Clear();

            objectField = AttributeNamed("Pollutant_CoFraction");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                  objectField,
                                                                  objectField.Name,
                                                                  objectField.DefaultValue,
                                                                  NumericPresentationManager[((IDomainField)objectField).FieldType.NumericFormatterName]));

            objectField = AttributeNamed("Pollutant_IAndIConcentration");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                  objectField,
                                                                  objectField.Name,
                                                                  objectField.DefaultValue,
                                                                  NumericPresentationManager[((IDomainField)objectField).FieldType.NumericFormatterName]));

            // Computation units are an enumerated attribute, so they get a choice definition, with
            // no numeric formatter.
            objectField = AttributeNamed("PollutantComputationUnits");
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(objectField.Name,
                       this,
                       objectField as IEnumeratedField));

            // The snow-only flag has no unit or formatter, so a plain DomainFieldDefinition with
            // the attribute's default value is enough.
            objectField = AttributeNamed("Pollutant_SnowOnly");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this,
                                                                    objectField,
                                                                    objectField.Name,
                                                                    objectField.DefaultValue));
        }

        /// <summary>
        /// Base handling runs first. Then, for the co-pollutant definition only, a selected value
        /// of 0 is written back to the attribute as null for the current element. As a result, "no
        /// co-pollutant" is kept as an empty reference rather than as id 0.
        /// </summary>
        protected override void HandleValueSet(FieldDefinitionBase afielddefinitionbase)
        {
            base.HandleValueSet(afielddefinitionbase);
            if (afielddefinitionbase.Name == "Pollutant_CoPollutant")
            {
                IEditField fieldCoPollutant = AttributeNamed("Pollutant_CoPollutant");
                if ((int)((IBindingFieldDefinition)afielddefinitionbase).Value == 0)
                {
                    fieldCoPollutant.SetValue(ElementId, null);
                }
            }
        }

        private IList HandleCoPollutantChoices(IFieldDefinition aifd, int aintIdOrPosition)
        {
            // Wraps the manager's elements as choices and adds one extra entry. Its text is the
            // localized none-selected string and its key is 0, the same value HandleValueSet turns
            // into null. Element labels follow the project's element identifier format.
            ModelingElementManagerWrapper mmWrapper = new ModelingElementManagerWrapper(Manager, true, new DictionaryEntryEx(TextManager.Current["noneselected"], 0, DictionaryEntryExStringType.Key), Project.Options.ElementIdentifierFormat);
            return mmWrapper.AvailableChoices(aifd, aintIdOrPosition);
        }

        #endregion
    }

    #endregion

    #region List View

    /// <summary>
    /// Shares the editor model's fields but presents them as a list with a single Label column,
    /// opened on the element given by id.
    /// </summary>
    public class PollutantElementListViewEditorModel : PollutantElementEditorModel
    {
        #region Constructors

        public PollutantElementListViewEditorModel(int id, string astringName,
                                                    int aintElementTypeId,
                                                    IModelingElementManager amanager,
                                                    NumericPresentationManager npm,
                                                    SupportElementEventChannel channel,
                                                    UndoManager undomanager,
                                                    IApplicationModel aapplicationmodel)
            : base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
        {
            // Moves Position to the row of the requested element, so field values read at Position
            // refer to that element.
            Position = InitializePositionFromID(id);
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// New pollutants get an untitled label built from the localized Pollutant text, with the
        /// manager passed in alongside it.
        /// </summary>
        protected override string NextElementLabel()
        {
            return UntitledNameLibrary.NewElementLabel(TextManager.Current["Pollutant"], Manager);
        }

        protected override void InitializeColumnDefinitions()
        {
            // The clear comes first, so running this again rebuilds the columns instead of
            // stacking duplicates. The list shows only the label, 20 wide.
            ColumnDefinitions.Clear();
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 20));
        }

        /// <summary>
        /// Every row uses image index 0, whatever the position.
        /// </summary>
        public override int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }

        #endregion
    }

    #endregion

    #region Report View

    public class PollutantElementReportEditorModel : PollutantElementEditorModel,
                                          IReportEditorModelEx
    {
        #region Constructors

        public PollutantElementReportEditorModel(string astringName,
                                                    int aintElementTypeId,
                                                    IModelingElementManager amanager,
                                                    NumericPresentationManager npm,
                                                    SupportElementEventChannel channel,
                                                    UndoManager undomanager,
                                                    int aintId, IApplicationModel aapplicationmodel)
            : base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
        {
            // The report covers exactly one element. Any ids already present are dropped, aintId
            // becomes the only entry, and Position 0 points at it.
            ElementIds.Clear();
            ElementIds.Add(aintId);
            Position = 0;
        }

        #endregion

        public override ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
        {
            // Returns null for any ids, so this report has no element results section.
            return null;
        }
    }

    #endregion
}
