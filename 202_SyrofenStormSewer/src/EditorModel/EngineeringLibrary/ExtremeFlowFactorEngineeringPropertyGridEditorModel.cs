/*
 * Drives a property grid for a single extreme flow factor entry in the engineering library, adding
 * grid behaviour on top of the library element editor model it derives from. The constructor pins
 * the editor to one library reference id and subscribes to ValueSet on every field definition, so
 * each value the grid writes is committed straight to the library. FilteredFieldDefinitions picks
 * the fields the grid shows from the current data type and source type values. Dispose removes the
 * ValueSet subscriptions again.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

using Syrofen.StormSewer.EditorModel.Support.ExtremeFlowFactors;

namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary
{
    [TypeConverter(typeof(ElementEditorModelTypeConverter))]
    public class ExtremeFlowFactorEngineeringPropertyGridEditorModel 
        : ExtremeFlowFactorLibraryElementEditorModel, IPropertyGridEditorModel
    {
        #region Constructor
        public ExtremeFlowFactorEngineeringPropertyGridEditorModel(IModelingElementManager amanager, 
            NumericPresentationManager anpm,
            DomainElementEventChannel achannel, UndoManager aundomanager,
            IDomainProject domainProject, IApplicationModel appModel, int aintLibraryReferenceId, bool isReadOnly)
            : base(amanager, anpm, achannel, aundomanager, domainProject, appModel, isReadOnly)
        {
            // Only the field definitions present when the constructor body runs are hooked; a
            // definition added later would not commit on ValueSet.
            InitializePropertyGridEvents();
            // InitializeElementIds supplies an empty collection, and clearing before adding leaves
            // exactly one id, the library reference passed in, so the editor addresses that one
            // entry.
            ElementIds.Clear();
            ElementIds.Add(aintLibraryReferenceId);

            InitializePosition();
        }
        #endregion

        #region Methods
        public override void Dispose()
        {
            // The base is disposed first and the handlers are removed afterwards; removing them
            // stops the field definitions from holding delegate references back to this model.
            base.Dispose();
            DisposePropertyGridEvents();
        }
        #endregion

        #region Property Grid Support Methods
        /// <returns>A list of field definitions to be displayed</returns>
        public IList FilteredFieldDefinitions()
        {
            // Builds the visible list afresh on each call from the current values of
            // SourceDataType and EffDataType. For example, table mode with a BaseLoad source
            // yields seven entries: the four general fields, the two type selectors and the base
            // load table. Equation mode with a ContributingPopulation source yields fifteen: the
            // same six, the cutoff, the population unit field and the seven coefficients.
            // EffTableCurveCount is never returned from here.
            IList des = new ArrayList();

            des.Add(FieldDefinitionNamed("EngineeringReferenceField"));
            des.Add(FieldDefinitionNamed("EngineeringLibrarySourceField"));
            des.Add(FieldDefinitionNamed("Label"));
            des.Add(FieldDefinitionNamed("Notes"));

            IBindingFieldDefinition sourceType = BindingFieldDefinitionNamed("SourceDataType");
            IBindingFieldDefinition eff_datatype = BindingFieldDefinitionNamed("EffDataType");

            des.Add(sourceType);
            des.Add(eff_datatype);

            // Table mode shows one table chosen by source type, with BaseLoad meaning the base
            // load table and anything else meaning population; equation mode shows the cutoff, a
            // unit field and all coefficients.
            if ((EffDataTypeEnum)eff_datatype.Value == EffDataTypeEnum.EffTableType)
            {
                if ((EffSourceDataTypeEnum)sourceType.Value == EffSourceDataTypeEnum.BaseLoad)
                {
                    des.Add(FieldDefinitionNamed(ExtremeFlowFactorEditorModelBase.EffBaseLoadTable));
                }
                else
                {
                    des.Add(FieldDefinitionNamed(ExtremeFlowFactorEditorModelBase.EffPopulationTable));
                }
            }
            else
            {
                des.Add(FieldDefinitionNamed("ExtremeFlowFactor_CutOffValue"));

                // A source type that is neither BaseLoad nor ContributingPopulation gets no unit
                // field at all.
                if ((EffSourceDataTypeEnum)sourceType.Value == EffSourceDataTypeEnum.BaseLoad)
                {
                    des.Add(FieldDefinitionNamed("ExtremeFlowFactor_FlowUnitID"));
                }
                else if ((EffSourceDataTypeEnum)sourceType.Value == EffSourceDataTypeEnum.ContributingPopulation)
                {
                    des.Add(FieldDefinitionNamed("ExtremeFlowFactor_PopUnitID"));
                }
                   
                des.Add(FieldDefinitionNamed("EffEquationType_EffC1"));
                des.Add(FieldDefinitionNamed("EffEquationType_EffC2"));
                des.Add(FieldDefinitionNamed("EffEquationType_EffC3"));
                des.Add(FieldDefinitionNamed("EffEquationType_EffE1"));
                des.Add(FieldDefinitionNamed("EffEquationType_EffE2"));
                des.Add(FieldDefinitionNamed("EffEquationType_EffM1"));
                des.Add(FieldDefinitionNamed("EffEquationType_EffM2"));
            }
            

            return des;
        }
        #endregion

        #region Properties

        public override bool AllowEdit
        {
            // Editing is allowed exactly when the model was built without the read-only flag.
            get { return ! IsReadOnly; }
        }

        public override bool AllowNew
        {
            // New and remove follow the inverse of the read-only flag; the base class refuses remove.
            get { return !IsReadOnly; }
        }

        public override bool AllowRemove
        {
            get { return ! IsReadOnly; }
        }

        #endregion

        #region Initialize Property Grid Events

        /// <summary>
        /// Starts with an empty collection; the constructor then adds the one library reference id.
        /// </summary>
        protected override void InitializeElementIds()
        {
            ElementIds = new HmIDCollection();
        }

        /// <summary>
        /// Commits the engineering library itself rather than calling this model's Commit, so no
        /// ItemsChanged event is raised on this path. The cast throws if Manager is not an
        /// IEngineeringLibrary.
        /// </summary>
        protected void HandleValueSet(object sender, EventArgs e)
        {
            ((IEngineeringLibrary)Manager).Commit();
        }

        protected void InitializePropertyGridEvents()
        {
            // Every definition gets the same handler, so a change to any field triggers a library
            // commit.
            foreach (DomainFieldDefinition fd in FieldDefinitions)
            {
                fd.ValueSet += HandleValueSet;
            }
        }

        protected void DisposePropertyGridEvents()
        {
            // Walks the current FieldDefinitions, just as InitializePropertyGridEvents did, so
            // each handler added there is removed here.
            foreach (DomainFieldDefinition fd in FieldDefinitions)
            {
                fd.ValueSet -= HandleValueSet;
            }
        }
        #endregion
    }
}
