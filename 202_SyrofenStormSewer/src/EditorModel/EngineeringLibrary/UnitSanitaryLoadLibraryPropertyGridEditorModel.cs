/*
 * Adapts the unit sanitary load editor model for a property grid that edits one library entry. The
 * constructor hooks every field definition's ValueSet event, so each value the grid sets is
 * committed to the engineering library at once, and then points the model at the single library
 * reference ID. Dispose unhooks the same handlers. FilteredFieldDefinitions shows the shared
 * fields plus only those of the currently selected load type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary
{
    [System.ComponentModel.TypeConverter(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
    public class UnitSanitaryLoadLibraryPropertyGridEditorModel : UnitSanitaryLoadLibraryEditorModel, IPropertyGridEditorModel
    {
        #region Constructors
        public UnitSanitaryLoadLibraryPropertyGridEditorModel(IModelingElementManager amanager,
                NumericPresentationManager anpm,
                DomainElementEventChannel achannel,
                UndoManager aundomanager,
                Syrofen.Framework.Application.IDomainProject domainProject,
                Syrofen.Framework.Application.IApplicationModel appModel,
                int aintLibraryReferenceId,
                bool isReadOnly)
            : base(amanager, anpm, achannel, aundomanager, domainProject, appModel, isReadOnly)
        {
            // Handlers are attached before the ID is set, so FieldDefinitions must already be
            // filled when the base constructor returns; any definition added later is not hooked.
            this.InitializePropertyGridEvents();
            // Any IDs already present are dropped so that the model refers only to
            // aintLibraryReferenceId.
            this.ElementIds.Clear();
            this.ElementIds.Add(aintLibraryReferenceId);
            this.InitializePosition();
        }
        #endregion // Constructors

        #region Public Methods

        public override void Dispose()
        {
            // The handlers are removed after the base dispose, walking the same definition list
            // they were attached to.
            base.Dispose();
            this.DisposePropertyGridEvents();
        }

        /// <summary>
        /// Unlike the storm group model, this method only picks definitions and changes no stored
        /// data. The selector's unboxed int Value chooses the case, and a value outside the four
        /// types leaves just the six common entries. Example: CountBasedType adds the three Count
        /// fields, giving nine entries; PopulationBasedType adds one, giving seven.
        /// </summary>
        public IList FilteredFieldDefinitions()
        {
            // 25 is only the starting capacity; the list grows if more entries are added.
            IList flist = new ArrayList(25);

            // Common
            flist.Add(this.FieldDefinitionNamed("EngineeringReferenceField"));
            flist.Add(this.FieldDefinitionNamed("EngineeringLibrarySourceField"));
            flist.Add(this.FieldDefinitionNamed("Label"));
            flist.Add(this.FieldDefinitionNamed("Notes"));
            flist.Add(this.FieldDefinitionNamed("UnitSanitaryLoad_UnitLoad"));

            IBindingFieldDefinition bFieldDef = this.BindingFieldDefinitionNamed("UnitSanitaryLoadType");
            flist.Add(bFieldDef);

            switch ((UnitSanitaryLoadTypeEnum)(int)bFieldDef.Value)
            {
                case UnitSanitaryLoadTypeEnum.AreaBasedType:
                    flist.Add(this.FieldDefinitionNamed("AreaBasedType_AreaUnit"));
                    flist.Add(this.FieldDefinitionNamed("AreaBasedType_AreaPopulationEquivalent"));
                    flist.Add(this.FieldDefinitionNamed("AreaBasedType_AreaReportPopEquivalent"));
                    break;
                case UnitSanitaryLoadTypeEnum.CountBasedType:
                    flist.Add(this.FieldDefinitionNamed("CountBasedType_CountLoadUnit"));
                    flist.Add(this.FieldDefinitionNamed("CountBasedType_CountPopEquivalent"));
                    flist.Add(this.FieldDefinitionNamed("CountBasedType_CountReportAdjustedEquivalent"));
                    break;
                case UnitSanitaryLoadTypeEnum.DischargeBasedType:
                    flist.Add(this.FieldDefinitionNamed("DischargeBasedType_DischargeUnitLoadUnit"));
                    flist.Add(this.FieldDefinitionNamed("DischargeBasedType_DischargePopEquivalent"));
                    flist.Add(this.FieldDefinitionNamed("DischargeBasedType_DischargeReportAdjustedPopulation"));
                    break;
                case UnitSanitaryLoadTypeEnum.PopulationBasedType:
                    flist.Add(this.FieldDefinitionNamed("PopulationBasedType_PopSanitaryUnitLoadUnit"));
                    break;
            }
            return flist;
        }

        #endregion //Public Methods

        #region Propeties

        public override bool AllowEdit
        {
            get
            {
                return (!this.IsReadOnly);
            }
        }

        public override bool AllowNew
        {
            get
            {
                return (!this.IsReadOnly);
            }
        }

        public override bool AllowRemove
        {
            get
            {
                return (!this.IsReadOnly);
            }
        }


        #endregion // Properties

        #region Protected Methods

        /// <summary>
        /// Contructs a brand new ElementIds collection.
        /// </summary>
        protected override void InitializeElementIds()
        {
            this.ElementIds = new HmIDCollection();
        }

        #endregion //Private Methods

        #region Event Handlers

        /// <summary>
        /// Commits the whole engineering library after every single value set, so grid edits are
        /// stored without a separate Commit call.
        /// </summary>
        protected void HandleValueSet(object sender, EventArgs e)
        {
            this.EngineeringLibrary.Commit();
        }

        #endregion // Event Handlers

        #region Helper Methods

        /// <summary>
        /// foreach casts each definition to DomainFieldDefinition, so a definition of any other
        /// type makes this throw InvalidCastException.
        /// </summary>
        protected void InitializePropertyGridEvents()
        {
            foreach (DomainFieldDefinition dfd in this.FieldDefinitions)
            {
                dfd.ValueSet += this.HandleValueSet;
            }
        }

        /// <summary>
        /// Must walk the same definitions as InitializePropertyGridEvents so that each handler
        /// added there is removed.
        /// </summary>
        protected void DisposePropertyGridEvents()
        {
            foreach (DomainFieldDefinition dfd in this.FieldDefinitions)
            {
                dfd.ValueSet -= this.HandleValueSet;
            }
        }

        #endregion // Helper Methods
    }
}
