/*
 * Edits a set of calculation options for the engine named "GVFEngine" as a list of field
 * definitions that a property grid, dialogs and reports bind to. The constructor builds the
 * definitions: supported fields are filtered by engine and turned into definitions by data type,
 * then a few are patched with read-only flags, extra edit commands, a bend-angle collection editor
 * and a replacement liquid-label definition. Those commands open modal dialogs that write back
 * through the same definitions. The property-grid subclass pins the model to one element id and
 * chooses, in a fixed order, which definitions the grid and the report show, some of them
 * depending on current values.
 */
using Syrofen.Framework.Adapting; using Syrofen.Framework.Dialogs;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.LandXML;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
	#region ConvexCalculationOptionsEditorModel
	/// <summary>
	/// Base editor model for these options. It holds the field definitions and the dialog commands,
	/// and the property-grid subclass below supplies the element id and the field ordering.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute( typeof( Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter ) )]
	public class ConvexCalculationOptionsEditorModel : StormSewerCalculationOptionsManagerEditorModelBase
	{
		#region Fields
		/// <summary>
		/// Cache for the engine-filtered supported fields. It stays null until FieldCollection is
		/// first read, and is then reused for the life of the object.
		/// </summary>
		Syrofen.Support.Support.FieldCollection m_fields;
		/// <summary>
		/// Kept here so the dialogs opened by the edit commands can reach the user interface and
		/// its owner window.
		/// </summary>
		Syrofen.Framework.Application.IApplicationModel m_applicationModel;
		#endregion
	    
		#region Constructor
		/// <summary>
		/// The base constructor runs first with the engine name. The field definitions are then
		/// built before the element ids exist, so InitializeFieldDefinitions must not depend on
		/// ElementIds or Position. InitializeElementIds is virtual: in the property-grid subclass
		/// its override runs here, before that subclass's own constructor body.
		/// </summary>
		public ConvexCalculationOptionsEditorModel( int engineTypeID, Syrofen.Domain.ICalculationOptionsManager manager, Syrofen.Framework.Manager.NumericPresentationManager anpm, Syrofen.Framework.Support.DomainElementEventChannel achannel, Syrofen.Framework.Support.UndoManager aundomanager, Syrofen.Framework.Application.IApplicationModel applicationmodel )
			:
			base( "GVFEngine", engineTypeID, manager, anpm, achannel, aundomanager, applicationmodel )
		{
			m_manager = manager;
			m_applicationModel = applicationmodel;
			
			// Needs CalculationOptionsManager; if it is null, no definitions are created at all.
			InitializeFieldDefinitions();
			InitializeElementIds();
		}		
		#endregion
		
		#region Overridden Properties
		#region FieldCollection
		/// <summary>
		/// Lazily fetches the supported fields on first read and filters that same collection in
		/// place by engine name, since the filter's result is not used. Later reads return the
		/// cached collection, so changes to the supported fields after that first read are not
		/// seen.
		/// </summary>
		protected override Syrofen.Support.Support.FieldCollection FieldCollection
		{
			get 
			{
				if (m_fields == null)
				{
					m_fields = CalculationOptionsManager.SupportedFields();
					Syrofen.Domain.FieldLibrary.FilterFieldsByNumericalEngineType(m_fields, "GVFEngine");
				}
				return m_fields;
			}
		}		
		#endregion
		#endregion
	    
		#region Overridden Methods
		/// <summary>
		/// Clears the choices delegate on every choice definition, including subclasses because of
		/// the "is" test, then lets the base dispose. Definitions of other types are left as they
		/// are.
		/// </summary>
		public override void Dispose()
		{
			foreach (Syrofen.Framework.Adapting.IFieldDefinition fieldDefinition in FieldDefinitions)
			{
				if (fieldDefinition is Syrofen.Framework.Adapting.ChoiceDomainFieldDefinition)
				{
					((Syrofen.Framework.Adapting.ChoiceDomainFieldDefinition) fieldDefinition).ChoicesDelegate = null;
				}
			}			
			base.Dispose();
		}
		
		/// <summary>
		/// The base setup runs first, then the bend-angle and UK grating-parameter collections are
		/// filled for the same new element id.
		/// </summary>
		protected override void InitializeNewElement(int id)
		{
			base.InitializeNewElement(id);
			InitializeBendAngleCollection(id);
			InitializeGratingParametersUKCollection(id);
		}
		
		/// <summary>
		/// Builds the definitions in a fixed order. The generic pass comes first, so the later
		/// steps can look up, flag, replace or skip definitions it has already created. Any Add
		/// here appends to the end of FieldDefinitions.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			if (CalculationOptionsManager != null)
			{
				InitializeSupportedFieldDefinitions(FieldCollection);

				// The element id field comes from the modeling element field set, not from the
				// options fields, and is given a default of 0.
				IField elementIDField = base.Manager.ModelingElementField("ElementID");
				FieldDefinitions.Add(new Syrofen.Framework.Adapting.DomainFieldDefinition( this,
				                                                                          elementIDField,
				                                                                          elementIDField.Name,
				                                                                          0));
				((Syrofen.Framework.Adapting.FieldDefinitionBase) FieldDefinitionNamed("ElementID")).ReadOnly = true;
				((Syrofen.Framework.Adapting.FieldDefinitionBase) FieldDefinitionNamed("Label")).ReadOnly = true;
				// Adds an extra command on the Notes definition that opens the notes dialog in
				// EditNotes.
				FieldDefinitionNamed("Notes").ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem(TextManager.Current["EditNotes"], new Syrofen.Framework.Support.SimpleCommand( new Syrofen.Framework.Support.CommandDelegate(EditNotes))));				
				
				// The bend-angle table is a collection field, which NewFieldDefinition cannot
				// build, so its definition is added separately here.
				FieldDefinitions.Add(NewBendAngleBendLossCurveCollection());
				
				// Drops whatever definition the generic pass made for the liquid label. The
				// replacement built below is always a plain DomainFieldDefinition that carries the
				// SelectLiquid command. If the field is not an IEditField, the cast for its
				// default value throws.
				FieldDefinitions.Remove( FieldDefinitionNamed( "GVFEngine_LiquidLabel" ) );
				IField fieldT = CalculationOptionsManager.CalculationOptionsField( "GVFEngine_LiquidLabel" );
				Syrofen.Framework.Adapting.DomainFieldDefinition domainDefinition = new Syrofen.Framework.Adapting.DomainFieldDefinition( this,
				                                                                                                                          fieldT,
				                                                                                                                          fieldT.Name,
				                                                                                                                          ((IEditField) fieldT).DefaultValue );
				
				domainDefinition.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem( TextManager.Current["SelectLiquid"], new Syrofen.Framework.Support.SimpleCommand( new Syrofen.Framework.Support.CommandDelegate( SelectLiquid ) ) ));
				FieldDefinitions.Add( domainDefinition );

				// Adds this field only if the generic pass did not already create it. Any failure
				// while looking the field up or building its definition is swallowed, so the
				// definition is then simply missing, and FilteredFieldDefinitions checks for that.
				if (!FieldDefinitions.Contains(FieldDefinitionNamed("GVFEngine_CacheTravelTimeInCarrierPipes")))
				{
					try
					{
						IField GVFEngine_CacheTravelTimeInCarrierPipes = CalculationOptionsManager.CalculationOptionsField("GVFEngine_CacheTravelTimeInCarrierPipes");
						Syrofen.Framework.Adapting.DomainFieldDefinition d = new Syrofen.Framework.Adapting.DomainFieldDefinition( this,
						                                                                                                           GVFEngine_CacheTravelTimeInCarrierPipes,
						                                                                                                           GVFEngine_CacheTravelTimeInCarrierPipes.Name,
						                                                                                                           ((IEditField) GVFEngine_CacheTravelTimeInCarrierPipes).DefaultValue );
						FieldDefinitions.Add(d);
					}
					catch
					{
					}
				}

				
				// Same guard as above: added once at most, and silently left out if the field
				// cannot be obtained or cast.
				if (!FieldDefinitions.Contains(FieldDefinitionNamed("GVFEngine_EnsureNoRationalFlowReduction")))
				{
					try
					{
						IField GVFEngine_EnsureNoRationalFlowReduction = CalculationOptionsManager.CalculationOptionsField("GVFEngine_EnsureNoRationalFlowReduction");
						Syrofen.Framework.Adapting.DomainFieldDefinition d = new Syrofen.Framework.Adapting.DomainFieldDefinition( this,
						                                                                                                           GVFEngine_EnsureNoRationalFlowReduction,
						                                                                                                           GVFEngine_EnsureNoRationalFlowReduction.Name,
						                                                                                                           ((IEditField) GVFEngine_EnsureNoRationalFlowReduction).DefaultValue );
						FieldDefinitions.Add(d);
					}
					catch
					{
					}
				}
				
				// At Debug2 level, writes every definition name between Start and End markers, in
				// the order the grid lookups will find them.
				TraceLibrary.WriteLine( HmTraceLevel.Debug2, this, "InitializeFieldDefinitions", "Start" );
				for (int i=0; i < FieldDefinitions.Count; i++)
				{
					TraceLibrary.WriteLine( HmTraceLevel.Debug2, this, "InitializeFieldDefinitions", ((Syrofen.Framework.Adapting.IFieldDefinition) FieldDefinitions[i]).Name );
				}
				TraceLibrary.WriteLine( HmTraceLevel.Debug2, this, "InitializeFieldDefinitions", "End" );
			}
		}
		
		/// <summary>
		/// Maps a field's data type to a definition class. Plain scalar types share
		/// DomainFieldDefinition. Unitized doubles get the numeric formatter named by their field
		/// type. Enumerations go through the choice factory. Referenced fields and any unlisted
		/// type yield null, which the caller skips. For example, a Referenced field is traced and
		/// returns null, so it never reaches FieldDefinitions.
		/// </summary>
		protected Syrofen.Framework.Adapting.IFieldDefinition NewFieldDefinition( IEditField afieldEdit, params object[] aobjectParams )
		{
			Syrofen.Framework.Adapting.IFieldDefinition newFieldDefinition = null;
			FieldDataType type = afieldEdit.FieldDataType;
			switch(type)
			{
				case FieldDataType.Boolean:
				case FieldDataType.Integer:
				case FieldDataType.Text:
				// The options' Notes are a long text field in this data layer (131).
				case FieldDataType.LongText:
				case FieldDataType.Real:
					newFieldDefinition = new Syrofen.Framework.Adapting.DomainFieldDefinition( this,
					                                                                          afieldEdit,
					                                                                          afieldEdit.Name,
					                                                                          afieldEdit.DefaultValue );
					break;
				case FieldDataType.UnitizedDouble:
					// Requires the field to also be an IDomainField. Otherwise the cast throws and
					// the whole initialization stops.
					Syrofen.Domain.IFieldType fieldType = ((Syrofen.Domain.IDomainField) afieldEdit).FieldType;
					newFieldDefinition = new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( this,
					                                                                                 afieldEdit,
					                                                                                 afieldEdit.Name,
					                                                                                 afieldEdit.DefaultValue,
					                                                                                 NumericPresentationManager[fieldType.NumericFormatterName] );
					break;
				case FieldDataType.Referenced:
					// The break leaves newFieldDefinition null, so a Referenced field ends the
					// same way as the default case, only with a trace line.
					TraceLibrary.WriteLine( TraceLibrary.CurrentTraceLevel, this, "NewFieldDefinition", "Ignoring Referenced field type." );
					break;
				case FieldDataType.Enumerated:
					newFieldDefinition = Syrofen.Framework.Adapting.ChoiceFieldDefinitionFactory.New( afieldEdit.Name, this, (Syrofen.Domain.IEnumeratedField) afieldEdit );
					break;
				case FieldDataType.DateTime:
					newFieldDefinition = new Syrofen.Framework.Adapting.DomainDateTimeFieldDefinition( this, afieldEdit, afieldEdit.Name, afieldEdit.DefaultValue );
					break;
				default:
					return null;
			}
			return newFieldDefinition;
		}
		#endregion


		
		#region Methods

		/// <summary>
		/// Only fields that are IEditField are considered. Other fields, and those for which
		/// NewFieldDefinition returns null, are skipped without any notice.
		/// </summary>
		private void InitializeSupportedFieldDefinitions( Syrofen.Support.Support.FieldCollection afieldCollection )
		{
			foreach (IField field in afieldCollection)
			{
				if (field is IEditField)
				{
					Syrofen.Framework.Adapting.IFieldDefinition fieldDefinition = NewFieldDefinition((IEditField) field);
					if (fieldDefinition != null)
						FieldDefinitions.Add(fieldDefinition);
				}
			}			
		}

		/// <summary>
		/// Opens the notes editor modally, centred on its parent and owned by the application's
		/// owner window. The form model is given this editor model, so the notes are edited through
		/// it.
		/// </summary>
		private void EditNotes()
		{
			Syrofen.Framework.Dialogs.NotesFieldEditorFormModel fdf = new NotesFieldEditorFormModel(ApplicationModel, this);
			Syrofen.Framework.Windows.Forms.Forms.NotesFieldEditorForm nfef = new Syrofen.Framework.Windows.Forms.Forms.NotesFieldEditorForm(fdf);
			nfef.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog( nfef, ApplicationModel.UserInterface.OwnerWindow, true );
		}
		
		/// <summary>
		/// Builds a fresh collection definition bound to the BendAngleBendLossCurve options field,
		/// with a table editor model type and an edit command that calls
		/// EditBendAngleBendLossCurveCollection. It is called once during initialization and again
		/// for each edit, so each call returns a new object with its own command.
		/// </summary>
		private Syrofen.Framework.Adapting.CollectionDomainFieldDefinition NewBendAngleBendLossCurveCollection()
		{
			IField collectionField = ((Syrofen.Domain.ICalculationOptionsManager) Manager).CalculationOptionsField( "BendAngleBendLossCurve" );
			
			Syrofen.Framework.Adapting.CollectionDomainFieldDefinition collectionDefinition = 
				new Syrofen.Framework.Adapting.CollectionDomainFieldDefinition( collectionField.Name, 
				                                                               typeof( Syrofen.StormSewerProduct.EditorModel.Collections.BendAngleBendLossCurveCollectionTableEditorModel ),
				                                                               this, 
				                                                               NumericPresentationManager, 
				                                                               collectionField, 
				                                                               collectionField.Name );
			collectionDefinition.ExtraEditCommands.Add( 
			                                           new Syrofen.Framework.Support.CommandItem( TextManager.Current["EditBendAngleBendLossCurveCollection"], 
			                                                              new Syrofen.Framework.Support.SimpleCommand( new Syrofen.Framework.Support.CommandDelegate( EditBendAngleBendLossCurveCollection) ) ) );
			
			return collectionDefinition;
		}

		/// <summary>
		/// Shows the generic collection editor modally. It passes the registered
		/// BendAngleBendLossCurve definition (which must be a CollectionDomainFieldDefinition or
		/// the cast throws), the current ElementId, -1, and a newly built definition. The same help
		/// id string goes both to the constructor and to SetHelpId. The form is disposed once the
		/// dialog closes.
		/// </summary>
		private void EditBendAngleBendLossCurveCollection()
		{
			Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel fdf = 
				new Syrofen.Drawing.Control.Application.XtraGenericCollectionEditorFormModel( "GenericCollectionEditorFormModel", 
				                                                                              this, 
				                                                                              (Syrofen.Framework.Adapting.CollectionDomainFieldDefinition) FieldDefinitionNamed( "BendAngleBendLossCurve" ), 
				                                                                              "40006", 
				                                                                              ElementId,
				                                                                              -1, 
				                                                                              NewBendAngleBendLossCurveCollection());
			fdf.SetHelpId( "40006" );
			
			Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm cef = new Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm(fdf, true, false);
			Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(cef, ApplicationModel.UserInterface.OwnerWindow, false);
			cef.Dispose();
		}

		/// <summary>
		/// Lets the user pick one element from the liquid library, which is limited to liquid
		/// nodes. Only when the dialog returns OK with a selection are values copied in. A cancel
		/// or an empty selection leaves the options unchanged, and the form is disposed in every
		/// case that reaches the last line.
		/// </summary>
		private void SelectLiquid()
		{
			Syrofen.StormSewer.Forms.EngineeringLibraries.StormSewerEngineeringLibrariesForm form = new Syrofen.StormSewer.Forms.EngineeringLibraries.StormSewerEngineeringLibrariesForm(ApplicationModel, true, "LiquidLibrary", new Syrofen.Framework.Windows.Forms.Adapting.EngineeringLibraryExplorerTreeNodeType[] { Syrofen.Framework.Windows.Forms.Adapting.EngineeringLibraryExplorerTreeNodeType.LiquidElement }, false);
			Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, false);
			if (form.DialogResult == System.Windows.Forms.DialogResult.OK && form.SelectedEngineeringElement != null)
			{
				// The selection must be an IEngineeringReference. The library element's fields are
				// read by its Id.
				Syrofen.Domain.IEngineeringReference engineeringReference = (Syrofen.Domain.IEngineeringReference) form.SelectedEngineeringElement;

				Syrofen.Framework.Adapting.IBindingFieldDefinition gvfEngineLiquidLabelFieldBinding = BindingFieldDefinitionNamed("GVFEngine_LiquidLabel");

				IField liquidLabelField = engineeringReference.EngineeringReferenceField("Label");
				// Copies the liquid's Label into the options' liquid label through its binding, so
				// the value goes through the same path as a grid edit.
				gvfEngineLiquidLabelFieldBinding.Value = liquidLabelField.GetValue(engineeringReference.Id);
				
				Syrofen.Framework.Adapting.IBindingFieldDefinition darcyWeisbachTypeKinematicViscosityFieldBinding = BindingFieldDefinitionNamed("DarcyWeisbachType_KinematicViscosity");
				
				IField kinematicViscosityfield = engineeringReference.EngineeringReferenceField("KinematicViscosity");
				// The kinematic viscosity is copied together with the label, so the two options
				// stay paired with the chosen liquid.
				darcyWeisbachTypeKinematicViscosityFieldBinding.Value = kinematicViscosityfield.GetValue(engineeringReference.Id);
				
				// Both values are set before the single change notification, so listeners see them
				// together. The notification names only the current Position, and Commit follows
				// it.
				System.Collections.IList items= new System.Collections.ArrayList(1);
				items.Add(Position);

				OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, items));
				Commit();
			}
			form.Dispose();
		}
		#endregion
		
		#region Properties
		/// <summary>
		/// Exposes the application model given to the constructor. The dialogs above use it for the
		/// owner window, and the report code casts it.
		/// </summary>
		protected Syrofen.Framework.Application.IApplicationModel ApplicationModel
		{
			get { return m_applicationModel; }
		}
		#endregion
	}
	
	
	#endregion
	
	#region ConvexCalculationOptionsPropertyGridEditorModel
	/// <summary>
	/// Property-grid and report view of one calculation-options element. It adds the ordered and
	/// conditional field lists and the report layout on top of the definitions built by the base
	/// class.
	/// </summary>
	public class ConvexCalculationOptionsPropertyGridEditorModel : ConvexCalculationOptionsEditorModel, Syrofen.Framework.Adapting.IPropertyGridEditorModel, Syrofen.Framework.Adapting.IReportEditorModelEx, Syrofen.Framework.Adapting.IReportEditorModel
	{
		#region Overridden Methods
		/// <summary>
		/// By the time this body runs, the base constructor has built the definitions and called
		/// the InitializeElementIds override below. That left an empty id list with Position -1.
		/// For example, id 7 gives ElementIds = {7} and Position 0, so bindings read element 7.
		/// </summary>
		public ConvexCalculationOptionsPropertyGridEditorModel( int engineTypeID, int id, Syrofen.Domain.ICalculationOptionsManager manager, Syrofen.Framework.Manager.NumericPresentationManager anpm, Syrofen.Framework.Support.SupportElementEventChannel achannel, Syrofen.Framework.Support.UndoManager aundomanager, Syrofen.Framework.Application.IApplicationModel applicationmodel )
			:
			base( engineTypeID, manager, anpm, achannel, aundomanager, applicationmodel )
		{
			ElementIds.Clear();
			ElementIds.Add( id );
			
			Position = 0;
		}
		#endregion

		#region IPropertyGridEditorModel Methods

		/// <summary>
		/// Rebuilds the list on each call, in a fixed display order, from the current values.
		/// Example: FlowProfileMethod is Standard, NeglectSideFlow is true and the data set's
		/// friction method is not DarcyWeisbach. Then the step count is listed, the gutter
		/// cross-slope is left out, and the liquid label, viscosity and friction-factor method are
		/// left out. The capacity is only a size hint.
		/// </summary>
		public virtual System.Collections.IList FilteredFieldDefinitions()
		{
			System.Collections.IList fieldDefinitions = new System.Collections.ArrayList( FieldDefinitions.Count );
			
			fieldDefinitions.Add( FieldDefinitionNamed( "ElementID" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "Label" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "Notes" ) );
			
			fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_MaximumNetworkTraversals" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_FlowConvergenceTest" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "GvfCalculationType" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "FlowProfileMethod" ) );
			// Reads the value of the element at Position, so the step count appears only while the
			// Standard method is selected.
			if ( (int) BindingFieldDefinitionNamed( "FlowProfileMethod" ).Value == (int) Syrofen.Domain.StormSewer.FlowProfileMethodEnum.Standard )
			{
				fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_NumberOfFlowProfileSteps" ) );
			}
			fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_HydraulicGradeConvergenceTest" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "AverageVelocityMethod" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_MinimumStructureHeadloss" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_MinimumTimeOfConcentration" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_NeglectSideFlow" ) );
			// The gutter cross-slope option is listed only when side flow is not neglected.
			if ( !((bool) BindingFieldDefinitionNamed( "GVFEngine_NeglectSideFlow" ).Value ) )
			{
				fieldDefinitions.Add( FieldDefinitionNamed( "NeglectGutterCrossSlopeForSideFlow" ) );
			}
			fieldDefinitions.Add( FieldDefinitionNamed( "ActiveCombinationInletSag" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "ActiveCombinationInletGrade" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_ElevationEqualWithin" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_NonPipePlungingFlow" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_FlatSubmerged" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_FlatUnsubmerged" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_DepressedSubmerged" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_DepressedUnsubmerged" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_HalfBenchSubmerged" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_HalfBenchUnsubmerged" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_FullBenchSubmerged" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_FullBenchUnsubmerged" ) );
			
			fieldDefinitions.Add( FieldDefinitionNamed( "BendAngleBendLossCurve" ) );
			
			fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_ExpansionFactor" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_ContractionFactor" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_ShapingAdjustment" ) );
			
			fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_NonPipedFlowAdjustment" ) );
			
			fieldDefinitions.Add( FieldDefinitionNamed( "UpstreamPipeSelectionMethod" ) );
			
			fieldDefinitions.Add( FieldDefinitionNamed( "StructureLossMode" ) );
			
			// The friction method is read from the domain data set itself, not from this options
			// element. So the liquid-related fields depend on a setting outside this editor.
			IField hmFrictionMethodField = Manager.DomainDataSet.FieldManager.DomainDataSetField( "HmFrictionMethod" );
			if ( (Syrofen.Domain.StormSewer.HmFrictionMethodEnum) hmFrictionMethodField.GetValue( Manager.DomainDataSet.Id ) == Syrofen.Domain.StormSewer.HmFrictionMethodEnum.DarcyWeisbach )
			{
				fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_LiquidLabel" ) );
				fieldDefinitions.Add( FieldDefinitionNamed( "DarcyWeisbachType_KinematicViscosity" ) );
				fieldDefinitions.Add( FieldDefinitionNamed( "DarcyFrictionFactorMethod" ) );
			}
			
			// These two definitions may be absent because their creation failed silently during
			// initialization, so they are listed only when the lookup finds them.
			if ( FieldDefinitionNamed( "GVFEngine_CacheTravelTimeInCarrierPipes" ) != null )
			{
				fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_CacheTravelTimeInCarrierPipes" ) );
			}

			if ( FieldDefinitionNamed( "GVFEngine_EnsureNoRationalFlowReduction" ) != null )
			{
				fieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_EnsureNoRationalFlowReduction" ) );
			}
			
			return fieldDefinitions;
		}

		/// <summary>
		/// Returns the three identifying definitions for the report. Their Label is set on the same
		/// definition objects held in FieldDefinitions, so after this call those definitions keep
		/// the report captions wherever else they are shown.
		/// </summary>
		public virtual System.Collections.IList ReportFieldDefinitions()
		{
			System.Collections.IList fieldDefinitions = new System.Collections.ArrayList( FieldDefinitions.Count );
			
			fieldDefinitions.Add( FieldDefinitionNamed( "ElementID" ) );
			((Syrofen.Framework.Adapting.FieldDefinitionBase) fieldDefinitions[fieldDefinitions.Count-1]).Label = TextManager.Current["CalculationOptionsID"];
			fieldDefinitions.Add( FieldDefinitionNamed( "Label" ) );
			((Syrofen.Framework.Adapting.FieldDefinitionBase) fieldDefinitions[fieldDefinitions.Count-1]).Label = TextManager.Current["CalculationOptionsLabel"];
			fieldDefinitions.Add( FieldDefinitionNamed( "Notes" ) );
			((Syrofen.Framework.Adapting.FieldDefinitionBase) fieldDefinitions[fieldDefinitions.Count-1]).Label = TextManager.Current["CalculationOptionsNotes"];
			
			return fieldDefinitions;
		}
		#endregion
		
		#region IReportEditorModelEx Members

		/// <summary>
		/// Builds the report as a fixed series of sections: element details, hydraulic summary,
		/// inlets, Hec22, AASHTO, the bend-angle table, then structure loss. Unlike
		/// FilteredFieldDefinitions, no section checks current values, so the step count and the
		/// gutter cross-slope are always reported.
		/// </summary>
		public Syrofen.Framework.Support.IReportGenerator NewReportGenerator(int elementId)
		{
			Syrofen.Framework.Support.IReportGenerator reportGenerator =  
				new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator( Name, 
				                                                                           TextManager.Current[Name], 
				                                                                           0, 
				                                                                           elementId );
			
			// The details section comes from the application's factory, so ApplicationModel must
			// be a DomainApplicationModel or the cast throws.
			Syrofen.Framework.Support.IReportSection detailsSection = ( (DomainApplicationModel) ApplicationModel).ReportSectionFactory.NewElementDetailsSection( new object[] { reportGenerator, this } );
			reportGenerator.ReportSections.Add( detailsSection );
			
			Syrofen.Framework.Support.IReportSection hydraulicSummarySection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportSection( "HydraulicSummarySection", TextManager.Current["HydraulicSummarySection"], reportGenerator );
			hydraulicSummarySection.FieldDefinitions.Add( FieldDefinitionNamed( "FlowProfileMethod" ) );
			hydraulicSummarySection.FieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_NumberOfFlowProfileSteps" ) );
			hydraulicSummarySection.FieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_HydraulicGradeConvergenceTest" ) );
			hydraulicSummarySection.FieldDefinitions.Add( FieldDefinitionNamed( "AverageVelocityMethod" ) );
			hydraulicSummarySection.FieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_MinimumStructureHeadloss" ) );
			hydraulicSummarySection.FieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_MinimumTimeOfConcentration" ) );
			reportGenerator.ReportSections.Add( hydraulicSummarySection );
			
			// The section titles here and below are taken from a representative definition's
			// Category. The AASHTO section uses the bend-angle field's category even though it
			// lists only the factor fields.
			Syrofen.Framework.Support.IReportSection inletSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportSection( "Inlets", FieldDefinitionNamed( "GVFEngine_NeglectSideFlow" ).Category, reportGenerator );
			inletSection.FieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_NeglectSideFlow" ) );
			inletSection.FieldDefinitions.Add( FieldDefinitionNamed( "NeglectGutterCrossSlopeForSideFlow" ) );
			inletSection.FieldDefinitions.Add( FieldDefinitionNamed( "ActiveCombinationInletSag" ) );
			inletSection.FieldDefinitions.Add( FieldDefinitionNamed( "ActiveCombinationInletGrade" ) );
			reportGenerator.ReportSections.Add( inletSection );
			
			Syrofen.Framework.Support.IReportSection hec22Section = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportSection( "Hec22", FieldDefinitionNamed( "GVFEngine_ElevationEqualWithin" ).Category, reportGenerator );
			hec22Section.FieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_ElevationEqualWithin" ) );
			hec22Section.FieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_NonPipePlungingFlow" ) );
			hec22Section.FieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_FlatSubmerged" ) );
			hec22Section.FieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_FlatUnsubmerged" ) );
			hec22Section.FieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_DepressedSubmerged" ) );
			hec22Section.FieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_DepressedUnsubmerged" ) );
			hec22Section.FieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_HalfBenchSubmerged" ) );
			hec22Section.FieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_HalfBenchUnsubmerged" ) );
			hec22Section.FieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_FullBenchSubmerged" ) );
			hec22Section.FieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_FullBenchUnsubmerged" ) );
			reportGenerator.ReportSections.Add( hec22Section );
			
			Syrofen.Framework.Support.IReportSection aashtoSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportSection( "AASHTO", FieldDefinitionNamed( "BendAngleBendLossCurve" ).Category, reportGenerator );
			aashtoSection.FieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_ExpansionFactor" ) );
			aashtoSection.FieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_ContractionFactor" ) );
			aashtoSection.FieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_ShapingAdjustment" ) );
			aashtoSection.FieldDefinitions.Add( FieldDefinitionNamed( "GVFEngine_NonPipedFlowAdjustment" ) );
			reportGenerator.ReportSections.Add( aashtoSection );
			
			Syrofen.Framework.Support.ITableReportSection bendAngleBendLossCurveCollectionSection = 
				new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection( "BendAngleBendLossCurve", 
				                                                                                  FieldDefinitionNamed( "BendAngleBendLossCurve" ).Label, 
				                                                                                  reportGenerator,
				                                                                                  (Syrofen.Framework.Adapting.ICollectionFieldDefinition) FieldDefinitionNamed( "BendAngleBendLossCurve" ) );
			// Table layout flags for the bend-angle collection: no page break before it, a group
			// header shown and used, borders, column widths measured in characters, and wrapping
			// of wide tables.
			bendAngleBendLossCurveCollectionSection.AddPageBreak = false;
			bendAngleBendLossCurveCollectionSection.DisplayGroupHeader = true;
			bendAngleBendLossCurveCollectionSection.UseBorders = true;
			bendAngleBendLossCurveCollectionSection.UseColumnWidthInCharacters = true;
			bendAngleBendLossCurveCollectionSection.UseGroupHeader = true;
			bendAngleBendLossCurveCollectionSection.WrapTable = true;
			reportGenerator.ReportSections.Add( bendAngleBendLossCurveCollectionSection );
			
			Syrofen.Framework.Support.IReportSection structureLossSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportSection( "GenericStructureLoss", FieldDefinitionNamed( "UpstreamPipeSelectionMethod" ).Category, reportGenerator );
			structureLossSection.FieldDefinitions.Add( FieldDefinitionNamed( "UpstreamPipeSelectionMethod" ) );
			reportGenerator.ReportSections.Add( structureLossSection );
			return reportGenerator;
		}

		/// <summary>
		/// Returns a new, empty collection for any ids, so this model contributes no result
		/// sections.
		/// </summary>
		public Syrofen.Framework.Support.ReportSectionCollection NewElementResultsReportSection( Syrofen.Support.Support.HmIDCollection ids )
		{
			return new Syrofen.Framework.Support.ReportSectionCollection();
		}
		#endregion
		
		#region IDomainElementEditorModel Members
		/// <summary>
		/// Both the element label and the report type key are the model's Name, the same key that
		/// NewReportGenerator passes to the text lookup.
		/// </summary>
		public string ElementLabel
		{
			get{ return Name; }
		}
		#endregion

		#region IReportEditorModel Members

		public string ReportTypeKey
		{
			get { return Name; }
		}
		#endregion
			
		#region Overridden Methods
		/// <summary>
		/// Called from the base constructor before this class's constructor body. It creates an
		/// empty id list with capacity for one and sets Position to -1, and both stay that way
		/// until the constructor adds the id and sets Position to 0.
		/// </summary>
		protected override void InitializeElementIds()
		{
			ElementIds = new Syrofen.Support.Support.HmIDCollection(1);
			Position = -1;
		}
		#endregion		
	}
	#endregion
}
