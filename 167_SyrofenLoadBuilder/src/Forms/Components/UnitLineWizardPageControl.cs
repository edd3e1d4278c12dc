/*
 * Wizard page that binds unit line settings to their editors and runs the unit line engine when
 * the user leaves the page. InitializeBindings connects the field controls, the
 * unaccounted-for-demands grid and the node type list to the UnitLineModel, reached through a cast
 * of the page model. The K-factor field gets an extra edit command that creates the field.
 * Changing the include-known-demands value refreshes the bound controls. QueryDeactivate calls
 * ValidateData first and calls Execute only when validation passes, keeping the wizard disabled
 * while it runs.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.LoadBuilder.Forms.Components
{
	public partial class UnitLineWizardPageControl : LoadBuilderPageControlBase
	{
		#region Constructors

		public UnitLineWizardPageControl()
		{			
			InitializeComponent();
		}

		#endregion // Constructors

		#region Helper properties

		public override string HelpKeyword
		{
			get
			{
				return "33103";
			}
		}

		/// <summary>
		/// Helper property.
		/// </summary>
		private UnitLinePageControlModel UnitLinePageControlModel
		{
			get
			{
				// The cast throws InvalidCastException if the page model is of any other type.
				return (UnitLinePageControlModel)LoadBuilderPageControlModel;
			}
		}

		#endregion // Helper properties

		#region Private methods

		protected override void InitializeBindings()
		{
            IBindingFieldDefinition includeKnownDemandsInResults = null;
			// Each control is bound to a field definition looked up by name in the unit line
			// model.
			includeKnownDemandsInResults = (IBindingFieldDefinition)UnitLinePageControlModel.UnitLineModel.FieldDefinitionNamed(LoadBuilderFieldNames.IncludeKnownDemandsInResults);

            fieldDefinitionControlIncludeKnownDemandsInResults.FieldDefinition = includeKnownDemandsInResults;

            //  Setup field behavior that depends on this check box (e.g. enabling/disabling demand alternative).
            ((FieldDefinitionBase)fieldDefinitionControlIncludeKnownDemandsInResults.FieldDefinition).ValueSet += UnitLineWizardPageControl_ValueSet;

			IBindingFieldDefinition demandAlternativeIdField = null;
			demandAlternativeIdField = (IBindingFieldDefinition)UnitLinePageControlModel.UnitLineModel.FieldDefinitionNamed( LoadBuilderFieldNames.DemandAlternativeID );

			fieldDefinitionControlDemandAlternative.FieldDefinition = demandAlternativeIdField;

			IBindingFieldDefinition kFactorField = null;
			kFactorField = (IBindingFieldDefinition)UnitLinePageControlModel.UnitLineModel.FieldDefinitionNamed( LoadBuilderFieldNames.KFactorFieldName );

			// The command appears as an extra edit action on the K-factor control and calls
			// CreateKFactorField.
			kFactorField.ExtraEditCommands.Add( new CommandItem( "CreateKFactorField", new SimpleCommand( CreateKFactorField ) ) );

			fieldDefinitionControlKFactorField.FieldDefinition = kFactorField;

            flexGridControlUnaccountedForDemands.TableModel = UnitLinePageControlModel.UnitLineModel.UnaccountedForDemandsTable;

			fieldDefinitionControlNodeDomainElementTypes.ListViewModel = UnitLinePageControlModel.UnitLineModel.NodeDomainElementTypesListViewModel;

			// This must run after ListViewModel is set, because binding reads the model just
			// assigned.
			fieldDefinitionControlNodeDomainElementTypes.BindToListViewModel();
		}

		protected override void InitializeVisually()
		{
			base.InitializeVisually();

			// The designer leaves components null. The container is created here so the image list
			// below is registered with it and disposed along with it in Dispose.
			if (components == null)
			{
				components = new System.ComponentModel.Container();
			}

			ImageList imageListToolBar = new ImageList( components );

			// The order of adding sets the image indexes: "new" is 0 and "delete" is 1, matching
			// the button assignments below.
			imageListToolBar.Images.Add( (Icon)GraphicResourceManager.Current[ "new" ] );
			imageListToolBar.Images.Add( (Icon)GraphicResourceManager.Current[ "delete" ] );

			toolBarUnaccountedForDemands.ImageList = imageListToolBar;

			toolBarButtonNew.ImageIndex		= 0;
			toolBarButtonDelete.ImageIndex	= 1;
		}

		/// <summary>
		/// Queries this page to see if the user is able to move from the current page to a previous or future page in the wizard.
		/// </summary>
		/// <returns>True if the user is able to move from the current wizard page; therefore, returns false if the current page wants to prevent
		/// the wizard from advancing to a previous or future page.</returns>
		public override bool QueryDeactivate()
		{
			// A false result keeps the wizard on this page. Execute runs only on valid data, and
			// the finally block re-enables the wizard even if Execute throws.
			bool pageTransitionOk = ValidateData();

			if ( pageTransitionOk )
			{   //  Run the engine and create the table/views.
				EnableWizard( false );

                try
                {
				    pageTransitionOk = Execute();
                }
                finally
                {   //  Restore the wizard state.
                    EnableWizard( true );
                }
			}

			return pageTransitionOk;
		}

        protected override void RefreshBoundControls()
        {
            base.RefreshBoundControls();

            //  The field definition control removes itself from the caller when it loses focus.
            //  Therefore, an exception is thrown when you try to restore events.
            try
            {
                fieldDefinitionControlIncludeKnownDemandsInResults.RefreshControls();
            }
            catch
            {
            }
            try
            {
                fieldDefinitionControlDemandAlternative.RefreshControls();
            }
            catch
            {
            }
            try
            {
                fieldDefinitionControlKFactorField.RefreshControls();
            }
            catch
            {
            }
        }

		#endregion // Private Methods

		#region Event handlers

		private void toolBarUnaccountedForDemands_ButtonClick( object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e )
		{
			// The tags "New" and "Delete" are set in the designer. Any other tag throws
			// IndexOutOfRangeException.
			string tag = (string)e.Button.Tag;

			switch ( tag )
			{
				case "New":
					flexGridControlUnaccountedForDemands.TableModel.AddNew();
					break;
				case "Delete":
					flexGridControlUnaccountedForDemands.DeleteSelectedItems();
					break;
				default:
					throw new IndexOutOfRangeException();
			}
		}

		private void CreateKFactorField()
		{
			// The user confirms first and is then asked for a default value, prefilled with 0.5 in
			// the current culture's format. ValidateDefaultKFactorValue checks the entered text.
			// It is then parsed with 0.5 passed as the second argument. Any exception raised while
			// creating the field is shown as an error message instead of propagating.
			if ( MessageBox.Show( this, 
                                  TextManager.Current[ "ShouldCreateKFactorField" ], 
                                  TextManager.Current[ "UnitLine" ], 
                                  MessageBoxButtons.YesNo, 
                                  MessageBoxIcon.Question ) == DialogResult.Yes )
			{
                double kFactorDefaultValue = 0.5;
                InputBoxForm form = new InputBoxForm( TextManager.Current[ "UnitLine" ], 
                                                      TextManager.Current[ "EnterKFactorDefaultValue" ], 
                                                      kFactorDefaultValue.ToString( CultureInfo.CurrentCulture ), 
                                                      255, 
                                                      new InputBoxForm.ValidationDelegate( ValidateDefaultKFactorValue ) );

				if ( form.ShowDialog( this ) == DialogResult.OK )
				{
					try
					{
                        double defaultKFactorValue = StringLibrary.ParseDouble( form.InputText, kFactorDefaultValue, NumberStyles.Any );

						string fieldName = UnitLinePageControlModel.CreateKFactorField( defaultKFactorValue );

						MessageBox.Show( this, 
                                         TextManager.Current[ "KFfactorFieldCreated", fieldName ], 
                                         TextManager.Current[ "UnitLine" ], 
                                         MessageBoxButtons.OK, 
                                         MessageBoxIcon.Information );
					}
					catch ( Exception exception )
					{
						MessageBox.Show( this,
											exception.Message, 
											TextManager.Current[ "UnitLine" ], 
											MessageBoxButtons.OK, 
											MessageBoxIcon.Error );
					}
				}
			}		
		}

        /// <summary>
        /// Parse the specified value into a double.
        /// </summary>
        /// <param name="value">
        /// Value to be tested.
        /// </param>
        private void ValidateDefaultKFactorValue( string value )
        {
            // The delegate signals invalid input only by throwing, and the parsed value is
            // discarded. For example, "abc" throws FormatException, while "0,5" parses in a
            // culture that uses a comma as the decimal separator.
            double.Parse( value, NumberStyles.Any, CultureInfo.CurrentCulture );
        }

        private void UnitLineWizardPageControl_ValueSet( object sender, EventArgs e )
        {   //  Model has a business rule that relates to these fields.
            RefreshBoundControls();
        }
        #endregion Event handlers

        #region Helper methods

        /// <summary>
        /// The three checks run in order. The first failure shows a message and returns false; true
        /// is returned only when all three pass.
        /// </summary>
        private bool ValidateData()
        {
            //  Node domain element types MUST have at least one item selected.
            UnitLineModel unitlineModel = UnitLinePageControlModel.UnitLineModel;

            if ( ((NodeDomainElementTypesListViewModel)unitlineModel.NodeDomainElementTypesListViewModel).OptionsCheckedCount == 0 )
            {
                MessageBox.Show( this,
                    TextManager.Current[ "AtLeastOneNodeTypeMustBeSelected" ],
                    TextManager.Current[ "UnitLine" ],
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error );

                return false;
            }

            //  Demand alternative ID must be set if known demands are to be included in results.
            if ( unitlineModel.IncludeKnownDemandsInResults && unitlineModel.DemandAlternativeID == 0 )
            {
                MessageBox.Show( this,
                    TextManager.Current[ "UnitLineMissingDemandAlternative" ],
                    TextManager.Current[ "UnitLine" ],
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error );

                return false;
            }

            UnaccountedForDemandsTableModel unaccountedForDemandTable = (UnaccountedForDemandsTableModel)unitlineModel.UnaccountedForDemandsTable;
            FieldDefinitionBase selectionSetIDfieldDefinition = (FieldDefinitionBase)unaccountedForDemandTable.FieldDefinitionNamed( LoadBuilderFieldNames.UnaccountedForDemand_SelectionSetID );
            // Selection set IDs are compared as raw cell values. For example, with rows holding 4,
            // 7 and 4, the third row finds 4 already present and validation fails.
            IDictionary uniqueSelectionSetIDs = new Hashtable( unaccountedForDemandTable.Count );

            //  Assert that selection set ids (a user entered value) are unique.
            for ( int rowIndex = 0; rowIndex < unaccountedForDemandTable.Count; ++rowIndex )
            {
                object selectionSetID = selectionSetIDfieldDefinition.GetValueAt( rowIndex );

                if ( uniqueSelectionSetIDs.Contains( selectionSetID ) )
                {
                    MessageBox.Show( this, 
                                        TextManager.Current[ "SelectionSetMustBeUnique" ], 
                                        TextManager.Current[ "UnitLine" ], 
                                        MessageBoxButtons.OK, 
                                        MessageBoxIcon.Error );

                    return false;
                }

                // The value is added only after the Contains check, so Hashtable.Add never sees a
                // duplicate key, which would throw ArgumentException.
                uniqueSelectionSetIDs.Add( selectionSetID, true );
            }

            return true;
        }
		#endregion // Helper methods
	}
}
