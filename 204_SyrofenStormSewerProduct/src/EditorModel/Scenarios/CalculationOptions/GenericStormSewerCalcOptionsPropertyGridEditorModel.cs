/*
 * Property-grid model for one calculation-options element that decides which option fields to show
 * for the element's active sub numerical engine. FilteredFieldDefinitions rebuilds
 * FieldDefinitions from the fields supported by that engine and keeps those that FilterFields lets
 * through. It then applies a rule for the kinematic viscosity field based on the chosen friction
 * methods, sorts the result and puts the ID, label and notes fields first. Report output reuses
 * the same list, so a report shows the fields the grid would show at that moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

using DomainFieldDef = Syrofen.Framework.Adapting.DomainFieldDefinition;

namespace Syrofen.StormSewerProduct.EditorModel.Scenarios.CalculationOptions
{
    [System.ComponentModel.TypeConverter(typeof(ElementEditorModelTypeConverter))]
    public class GenericStormSewerCalcOptionsPropertyGridEditorModel : GenericStormSewerCalcOptionsEditorModelBase, IPropertyGridEditorModel
    {
        #region Construction
        public GenericStormSewerCalcOptionsPropertyGridEditorModel(
            int id, 
            string numericalEngineTypeName, 
            int engineTypeID, 
            ICalculationOptionsManager manager, 
            Framework.Manager.NumericPresentationManager anpm, 
            Framework.Support.DomainElementEventChannel achannel, 
            Framework.Support.UndoManager aundomanager, 
            Framework.Application.IDomainProject project) 
            : base(numericalEngineTypeName, engineTypeID, manager, anpm, achannel, aundomanager, project)
        {
            // The model edits a single element: the given id is added to ElementIds before
            // InitializePosition runs.
            ElementIds.Add(id);
            InitializePosition();
        }
        #endregion //Construction

        #region Methods

        /// <summary>
        /// Returns an empty list when there is no project or the project is closed; otherwise it
        /// returns a newly built list. Each call also clears and refills FieldDefinitions as a side
        /// effect.
        /// </summary>
        virtual public IList FilteredFieldDefinitions()
        {
            if (Project == null)
                return new ArrayList();
            // Reached only with a non-null project, so this returns early only when that project
            // is not open.
            if (!(Project == null || (Project != null && Project.IsOpen)))
                return new ArrayList();


            // The active sub engine id is read from the element itself. It selects both the field
            // set and the engine name used below.
            IField activeEngineField = CalculationOptionsField("HmiActiveSubNumericalEngine");
            int activeEngineType = (int)activeEngineField.GetValue(ElementId);

            FieldCollection fields = GetFieldList(activeEngineType);

            INumericalEngineType engineType = Manager.DomainDataSet.DomainDataSetType().NumericalEngineType(activeEngineType);
            string engineElementType = engineType.Name;

            FieldDefinitions.Clear();
            InitializeFilteredFieldDefinitions(fields, engineElementType);

            IList fieldList = new ArrayList(FieldDefinitions.Count);

            // Always add the engine type field to the field list
            IBindingFieldDefinition fieldDefinition = (IBindingFieldDefinition)FieldDefinitionNamed("HmiActiveSubNumericalEngine");
            // Placed first, ahead of everything FilterFields adds. The cast above expects a
            // binding definition with this name to exist.
            fieldList.Add(fieldDefinition);


            // Appends every supported field whose definition passes the exclusion, enumeration and
            // custom filters.
            FilterFields(fieldList, fields);

            // clean up special case field
            IFieldDefinition fieldDefinition1 = FieldDefinitionNamed("DarcyWeisbachType_KinematicViscosity");
            // The kinematic viscosity definition is first removed and then re-added only for
            // Darcy-Weisbach. It comes back if HmFrictionMethod is Darcy-Weisbach, or else if
            // PressureFrictionMethod is; in that second case, GVFEngine and GVFPressureEngine also
            // get DarcyFrictionFactorMethod. A missing friction definition counts as
            // Hazen-Williams or Manning's respectively. Example: HmFrictionMethod Manning's,
            // PressureFrictionMethod Darcy-Weisbach and engine GVFEngine add both fields.
            if (fieldDefinition1 != null)
            {
                fieldList.Remove(fieldDefinition1);

                IBindingFieldDefinition pressurefrictionfielddef = BindingFieldDefinitionNamed("PressureFrictionMethod");
                IBindingFieldDefinition dollapFrictionfielddef = BindingFieldDefinitionNamed("HmFrictionMethod");

                PressurePipeFrictionMethodEnum dollapFriction =
                    dollapFrictionfielddef != null ?
                        (PressurePipeFrictionMethodEnum)dollapFrictionfielddef.Value :
                        PressurePipeFrictionMethodEnum.HazenWilliamsType;

                PressurePipeFrictionMethodEnum pressureFriction =
                    pressurefrictionfielddef != null ?
                        (PressurePipeFrictionMethodEnum)pressurefrictionfielddef.Value :
                        PressurePipeFrictionMethodEnum.ManningsType;

                if (dollapFriction == PressurePipeFrictionMethodEnum.DarcyWeisbachType)
                {
                    fieldList.Add(fieldDefinition1);
                }

                else if (pressureFriction == PressurePipeFrictionMethodEnum.DarcyWeisbachType)
                {
                    fieldList.Add(fieldDefinition1);
                    if (engineElementType == "GVFEngine" || engineElementType == "GVFPressureEngine")
                        fieldList.Add(FieldDefinitionNamed("DarcyFrictionFactorMethod"));
                }
            }

            ((ArrayList)fieldList).Sort(new Framework.Support.FieldCategoryComparer());
            ((ArrayList)fieldList).Sort(new Framework.Support.DomainFieldDefinitionOrderComparer());

            // Standard fields are inserted after sorting, so they stay at the top regardless of
            // the comparers. A subclass can turn this off through IncludeIDLabelNotes.
            if (IncludeIDLabelNotes)
                AddStandardFields(fieldList, false, new Dictionary<string, bool>());

            return fieldList;
        }

        /// <summary>
        /// This model has no results section: it returns an empty collection whatever ids are
        /// passed.
        /// </summary>
        public Framework.Support.ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
        {
            return new Syrofen.Framework.Support.ReportSectionCollection();
        }

        /// <summary>
        /// Builds a report for the given element under the active scenario, using the list the grid
        /// would show. ReportFieldDefinitions rebuilds that list, and with it FieldDefinitions, on
        /// every call.
        /// </summary>
        public Syrofen.Framework.Support.IReportGenerator NewReportGenerator(int elementId)
        {
            return Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator.NewReportGenerator(
                Name,
                ElementLabel,
                Project.DomainDataSet.ScenarioManager.ActiveScenarioID,
                elementId,
                ReportFieldDefinitions(),
                true);
        }

        public IList ReportFieldDefinitions()
        {
            return FilteredFieldDefinitions();
        }

        #endregion //methods

        #region IElementEditorModel Members
        public string ElementLabel
        {
            get
            {
                IField labelfield = Manager.ModelingElementField("Label");
                // Read fresh on each access from the Label field of the current element and
                // converted with ToString.
                return labelfield.GetValue(ElementId).ToString();
            }
        }

        #endregion

        #region IReportEditorModelEx Members

        /// <summary>
        /// Reuses the model's Name as the report key.
        /// </summary>
        public string ReportTypeKey
        {
            get { return Name; }
        }

        #endregion

        #region Utility Methods
        /// <summary>
        /// Sets the data set type's active product filter from the application's product before
        /// looking up the engine, and leaves it set afterwards. The result is all supported fields,
        /// narrowed to those for the engine's name.
        /// </summary>
        virtual protected FieldCollection GetFieldList(int activeEngineType)
        {
            Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter = ((HmiProductBeta)ApplicationModel.Description.HmiProduct).ToString();
            INumericalEngineType numericalEngine = Manager.DomainDataSet.DomainDataSetType().NumericalEngineType(activeEngineType);
            FieldCollection allFields = Manager.SupportedFields();
            return FieldLibrary.FilterFieldsByNumericalEngineType(allFields, numericalEngine.Name);
        }

        /// <summary>
        /// Inserting each item at index 0 reverses the order. After Notes, Label and ElementID are
        /// inserted in turn, the list starts ElementID, Label, Notes.
        /// </summary>
        private void AddStandardFields(IList fields, bool hasCustomization,
            IDictionary<string, bool> customizationVisibilityMap)
        {
            IList<IFieldDefinition> standardFieldDefinitions = new List<IFieldDefinition>(3);
            standardFieldDefinitions.Add(FieldDefinitionNamed("Notes"));
            standardFieldDefinitions.Add(FieldDefinitionNamed("Label"));
            standardFieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
            for (int i = 0; i < standardFieldDefinitions.Count; i++)
            {
                fields.Insert(0, standardFieldDefinitions[i]);
            }
        }

        /// <summary>
        /// Despite its name, isExcluded is true when a field's definition should be added. It
        /// starts true for fields not in ExcludedFields. Enumerated domain fields then pass through
        /// FilterEnumeratedField and ApplyCustomFilter, other fields through ApplyCustomFilter, and
        /// IsFieldCustomized has the last word. A field in ExcludedFields skips both filters but is
        /// still added if IsFieldCustomized returns true.
        /// </summary>
        private void FilterFields(IList fieldList, FieldCollection fields)
        {
            /*
             * Some Fields need to be excluded based on how
             * an Enabled/Control field is set.
             */
            FilterControllingFields(ElementId);

            
            // The ExcludedFields checks in this loop run after FilterControllingFields has been
            // called for this element.
            foreach (IField field in fields)
            {
                bool isExcluded = !ExcludedFields.ContainsKey(field.Name);
                if (field is IDomainField && !ExcludedFields.ContainsKey(field.Name))
                {
                    IDomainField domainfield = field as IDomainField;
                    if (domainfield.FieldType.IsEnumeratedMemberField || domainfield.FieldType.IsSharedEnumeratedMemberField)
                    {
                        isExcluded = FilterEnumeratedField(isExcluded, domainfield, ElementId, -1);
                        isExcluded = isExcluded && ApplyCustomFilter(domainfield, ElementId);
                    }
                    else if (isExcluded)
                    {
                        isExcluded = ApplyCustomFilter(field, ElementId);
                    }
                }
                else if (isExcluded)
                {
                    isExcluded = ApplyCustomFilter(field, ElementId);
                }


                isExcluded = IsFieldCustomized(field.Name, isExcluded);

                IFieldDefinition fieldDefinition = FieldDefinitionNamed(field.Name);
                // A missing definition for a field not in ExcludedFields is only written to the
                // console. The field is skipped, and the rest of the list is still built.
                if (fieldDefinition != null && isExcluded)
                {
                    fieldList.Add(fieldDefinition);
                }
                else if (fieldDefinition == null && !ExcludedFields.ContainsKey(field.Name))
                {
                    System.Console.WriteLine("FieldDefinition named '" + field.Name + "' not found.");
                }
            }
        }
        #endregion

        /// <summary>
        /// A subclass can return false here to leave ID, label and notes out of the list.
        /// </summary>
        protected virtual bool IncludeIDLabelNotes
        {
            get { return true; }
        }
    }
}
