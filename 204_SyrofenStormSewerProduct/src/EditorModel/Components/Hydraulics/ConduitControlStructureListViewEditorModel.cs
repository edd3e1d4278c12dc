/*
 * Presents control structure support elements as an editable list: it registers a field definition
 * for each control structure property, shows two columns, gives new elements a default label and
 * opens a modal editor for the outlet rating curve table. InitializeFieldDefinitions feeds the
 * private AddFieldDefinition helper, which picks a definition kind from each field's data type.
 * The column and map members then look those definitions up by name. CsControlStructure is
 * registered twice, by its own name and as an enum choice named CsControlStructureEnum, and
 * FieldIDToFieldMap ties that second name back to the stored field.
 */
using System; using Syrofen.Drawing.Control.Forms;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Drawing.Control.Application;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Domain;
using Syrofen.StormSewerProduct.EditorModel.Collections.Components.Hydraulics;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Components.Hydraulics
{
    public class ConduitControlStructureListViewEditorModel : StormSewerProductComponentElementEditorModelBase
        , IReportEditorModelEx
    {
        public ConduitControlStructureListViewEditorModel(IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project)
            : base("ConduitControlStructureListViewEditorModel", (int)SupportElementType.ControlStructureElementElementManager, manager, npm, channel, undomanager, aapplicationmodel, project)
        {
        }

        /// <summary>
        /// Narrows the model to one element: after the base setup has filled ElementIds, the list
        /// is cleared and refilled with just id, and the position is then reinitialized against
        /// that one-entry list.
        /// </summary>
        public ConduitControlStructureListViewEditorModel(int id, IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project)
            : this(manager, npm, channel, undomanager, aapplicationmodel, project)
        {
            ElementIds.Clear();
            ElementIds.Add(id);
            InitializePosition();
        }

        /// <summary>
        /// Rebuilds the id list before the base applies its sort and filter: ElementIds ends up
        /// holding every id the manager reports, and the selection is cleared so ids selected in
        /// the previous list do not carry over.
        /// </summary>
        public override void ApplySortFilter()
        {
            InitializeElementIds();
            ElementIds = Manager.ElementIDs();
            SelectedIds = null;

            base.ApplySortFilter();
        }

        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 20));
            // CsControlStructureEnum is the enum choice definition registered in
            // InitializeFieldDefinitions under the field name plus "Enum", so this lookup depends
            // on that exact name.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("CsControlStructureEnum"), 60));
        }

        protected override void InitializeNewElement(int id)
        {
            // Builds a default label from the localized name of this element type and the manager,
            // then writes it straight into the Label field of the new element.
            string label = UntitledNameLibrary.NewElementLabel(TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID)], Manager);

            IEditField fieldLabel = Manager.ModelingElementField("Label") as IEditField;
            fieldLabel.SetValue(id, label);
        }

        /// <summary>
        /// Extends the base map so the derived CsControlStructureEnum column resolves to the stored
        /// CsControlStructure support field; the Contains check keeps any existing entry, so
        /// repeated reads add the key only once.
        /// </summary>
        public override IDictionary FieldIDToFieldMap
        {
            get
            {
                IDictionary idmap = base.FieldIDToFieldMap;
                if (!idmap.Contains("CsControlStructureEnum"))
                {
                    idmap["CsControlStructureEnum"] = SupportElementField("CsControlStructure");
                }
                return idmap;
            }
        }

        protected override void InitializeFieldDefinitions()
        {
            // The base definitions are added first, so the control structure fields come after
            // them.
            base.InitializeFieldDefinitions();

            AddFieldDefinition("ControlStructureElement_CsCrestElevation");
            AddFieldDefinition("ControlStructureElement_CsHasFlapGate");
            AddFieldDefinition("DepthOrHeadType");
            AddFieldDefinition("ControlFunctionSIFlowUnit");
            AddFieldDefinition("ControlFunctionUSFlowUnit");
            AddFieldDefinition("CsConduitControlFunctionType_CsConduitControlCoefficient");
            AddFieldDefinition("CsConduitControlFunctionType_CsConduitControlExponent");
            AddFieldDefinition("CsOrificeShape");
            AddFieldDefinition("CsOrificeStructureType_CsOrificeCoefficient");
            AddFieldDefinition("CsOrificeStructureType_OrificeOpenCloseTime");
            AddFieldDefinition("CsCircleOrificeType_CsOrificeDiameter");
            AddFieldDefinition("CsRectangleOrificeType_CsOrificeWidth");
            AddFieldDefinition("CsRectangleOrificeType_CsOrificeHeight");
            AddFieldDefinition("CsStructureOrificeType");
            AddFieldDefinition("CsWeirStructureType_CsWeirCoefficient");
            AddFieldDefinition("CsWeirStructureType_CsTopElevation");
            AddFieldDefinition("CsWeirStructureType_CsSideWeirCoefficient");
            AddFieldDefinition("CsWeirStructureType_CsWeirCanSurcharge");
            AddFieldDefinition("CsRoadwayWeirType_CsWeirRoadWidth");
            AddFieldDefinition("CsrRoadSurfaceType");
            AddFieldDefinition("CsStructureWeirType");
            AddFieldDefinition("CsVNotchWeirType_WeirAngle");
            AddFieldDefinition("CsVNotchWeirType_WeirCoefficient");
            AddFieldDefinition("CsTrapezoidalWeirType_WeirEndCoefficient");
            AddFieldDefinition("CsTrapezoidalWeirType_TrapSideSlope");
            AddFieldDefinition("CsWeirStructureType_CsWeirLength");
            AddFieldDefinition("CsNumberOfContractions");
            AddFieldDefinition("OutletRatingCurveCount");

            // After AddFieldDefinition registers CsControlStructure under its own name, a second,
            // enum-typed choice definition is added under the name CsControlStructure + "Enum" =
            // CsControlStructureEnum.
            IEditField fieldEnum = AddFieldDefinition("CsControlStructure");
            FieldDefinitions.Add(new EnumeratedChoiceDomainFieldDefinition(this, fieldEnum, fieldEnum.Name + "Enum", fieldEnum.DefaultValue, typeof(CsControlStructureEnum), fieldEnum.Name));

            fieldEnum = (IEditField)SupportElementField("OutletRatingCurve");
            // The next line reaches this collection definition as the last item of
            // FieldDefinitions, so nothing may be added between the two lines; it gives the
            // definition an extra localized edit command that runs EditRatingCurve.
            FieldDefinitions.Add(new CollectionDomainFieldDefinition(fieldEnum.Name, typeof(ConduitControlStructureRatingCurveTableEditorModel), this, NumericPresentationManager, fieldEnum, fieldEnum.Name, fieldEnum.DefaultValue));
            (FieldDefinitions[FieldDefinitions.Count - 1] as IFieldDefinition).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(new CommandDelegate(EditRatingCurve))));
        }

        /// <summary>
        /// Real fields get a unitized definition using the numeric formatter named by the field's
        /// type, Enumerated fields go through ChoiceFieldDefinitionFactory, and every other type
        /// gets a plain DomainFieldDefinition. The field is returned so a caller can build a
        /// further definition from it.
        /// </summary>
        private IEditField AddFieldDefinition(string fieldName)
        {
            IEditField field = (IEditField)SupportElementField(fieldName);
            switch (field.FieldDataType)
            {
                case FieldDataType.Real:
                    FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
                    break;

                case FieldDataType.Enumerated:
                    FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fieldName, this, (IEnumeratedField)field));
                    break;

                default:
                    FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, field.DefaultValue));
                    break;
            }
            return field;
        }

        /// <summary>
        /// Finds the collection by the name OutletRatingCurve, which InitializeFieldDefinitions
        /// registers, and shows it in a generic collection editor as a modal dialog owned by the
        /// application's owner window.
        /// </summary>
        private void EditRatingCurve()
        {
            CollectionDomainFieldDefinition collectionField = (CollectionDomainFieldDefinition)FieldDefinitionNamed("OutletRatingCurve");
            GenericCollectionEditorFormModel formModel = new GenericCollectionEditorFormModel("GenericCollectionEditorFormModel", this, collectionField, "70008", null);
            GenericCollectionEditorForm form = new GenericCollectionEditorForm(formModel, false, false);
            FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, true);
        }

    }
}
