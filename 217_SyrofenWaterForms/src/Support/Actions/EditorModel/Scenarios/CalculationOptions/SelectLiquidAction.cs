/*
 * Supplies an editor field definition for a liquid setting and attaches an "edit" command to it.
 * That command opens a modal engineering-library dialog on the "LiquidLibrary" and lets the user
 * pick one liquid. The liquid's label, specific gravity and kinematic viscosity are then copied
 * into three other field definitions of the same editor model, which is committed. Picking nothing
 * or cancelling leaves the model untouched.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Water.Forms.Support.Actions.EditorModel.Scenarios.CalculationOptions
{
    public class SelectLiquidAction : CreateStandardDomainFieldDefinitionActionBase
    {
        #region Constructors

        public SelectLiquidAction( IQueryApplicationState queryApplicationState, IDomainElementEditorModel editorModel, IDomainField field )
            : base( queryApplicationState, editorModel, field )
        {
        }

        #endregion

        #region Action overrides

        /// <summary>
        /// The returned definition shows the field under its own name, seeded with the field's
        /// default value; the liquid lookup happens only later, when the user runs the attached
        /// command.
        /// </summary>
        protected override IDomainFieldDefinition ExecuteImpl( IQueryApplicationState queryApplicationState )
        {
            IDomainProject currentProject = queryApplicationState.QueryCurrentProject<IDomainProject>();

            DomainFieldDefinition label = new DomainFieldDefinition( DomainEditorModel, DomainField, DomainField.Name, ( DomainField as IEditField ).DefaultValue );
            // The delegate runs each time the command is invoked, not when ExecuteImpl runs, so
            // the dialog and the copying happen on demand.
            label.ExtraEditCommands.Add( new CommandItem( TextManager.Current[ "edit" ], new SimpleCommand( 
                delegate()
                {
                    IEngineeringReference selectedLiquid = SelectLiquid( queryApplicationState );

                    // A null result means the dialog was cancelled or nothing usable was selected;
                    // no values change and Commit is not called.
                    if ( selectedLiquid != null )
                    {
                        IField liquidLabelField = selectedLiquid.EngineeringReferenceField( "Label" );
                        IUnitizedField liquidSpecificGravityField = selectedLiquid.EngineeringReferenceField( "SpecificGravity" ) as IUnitizedField;
                        IUnitizedField liquidKinematicViscosityField = selectedLiquid.EngineeringReferenceField( "KinematicViscosity" ) as IUnitizedField;

                        // Target definitions are found by name; the "as" cast yields null when a
                        // name is absent or the definition is of another type.
                        DomainFieldDefinition gvfLabelDefinition = DomainEditorModel.FieldDefinitionNamed( "GVFEngine_LiquidLabel" ) as DomainFieldDefinition;
                        DomainFieldDefinition epanetLiquidSpecificGravityDefinition = DomainEditorModel.FieldDefinitionNamed( "EpaNetEngine_LiquidSpecificGravity" ) as DomainFieldDefinition;
                        DomainFieldDefinition kinematicViscosityDefinition = DomainEditorModel.FieldDefinitionNamed( "DarcyWeisbachType_KinematicViscosity" ) as DomainFieldDefinition;

                        // Each pair maps a field read from the liquid to the definition that
                        // receives its value, so the three copies share one loop.
                        IList<KeyValuePair<IField,DomainFieldDefinition>> fieldToDefinition = new List<KeyValuePair<IField, DomainFieldDefinition>>();
                        fieldToDefinition.Add( new KeyValuePair<IField,DomainFieldDefinition>(liquidLabelField, gvfLabelDefinition) );
                        fieldToDefinition.Add( new KeyValuePair<IField,DomainFieldDefinition>(liquidSpecificGravityField, epanetLiquidSpecificGravityDefinition) );
                        fieldToDefinition.Add( new KeyValuePair<IField, DomainFieldDefinition>( liquidKinematicViscosityField, kinematicViscosityDefinition ) );

                        for ( int i = 0; i < fieldToDefinition.Count; i++ )
                        {
                            // Targets that were not found are skipped, so a model lacking some of
                            // these definitions still gets the rest.
                            if ( fieldToDefinition[i].Value != null )
                            {
                                // The value is read for the selected liquid's Id, the record
                                // behind the chosen library element.
                                object value = fieldToDefinition[ i ].Key.GetValue( selectedLiquid.Id );
                                fieldToDefinition[ i ].Value.Value = value;
                            }
                        }

                        // One commit after all assignments applies the copied values together.
                        DomainEditorModel.Commit();
                    }
                } ) ) );
            
            return label;
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Returns the chosen element as an IEngineeringReference, or null when the dialog ends
        /// without OK, nothing is selected, or the element is not of that type.
        /// </summary>
        private IEngineeringReference SelectLiquid( IQueryApplicationState queryApplicationState )
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // Only engineering-element nodes are requested from the tree, so the selection is
            // meant to be a single liquid.
            EngineeringLibrariesForm engLibForm = new EngineeringLibrariesForm( applicationModel, true, "LiquidLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.EngineeringElement }, false );
            engLibForm.RefreshLibraries = false;
            engLibForm.SupportsBatchLibraryImport = false;
            engLibForm.UseCheckboxes = false;

            // The finally block disposes the form on every exit, including the early return inside
            // the try.
            try
            {
                if ( FormLibrary.ShowDialog( engLibForm, applicationModel.UserInterface.OwnerWindow, false ) == System.Windows.Forms.DialogResult.OK )
                {
                    if ( engLibForm.SelectedEngineeringElement != null )
                    {
                        return engLibForm.SelectedEngineeringElement as IEngineeringReference;
                    }
                }
            }
            finally
            {
                engLibForm.Dispose();
            }

            return null;
        }

        #endregion
    }
}
