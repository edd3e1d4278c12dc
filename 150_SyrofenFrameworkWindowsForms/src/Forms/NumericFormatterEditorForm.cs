/*
 * Edits a numeric formatter through a dialog of bound field controls: preview, display unit,
 * decimal digits, format code and, for station formatters only, places. The form wraps a
 * NumericFormatterEditorModel in a NumericFormatterFormModel and hides the controls the formatter
 * does not use. It starts the edit on Load, binds each control by field name, and refreshes the
 * controls when the editor model raises item, format or position changes. OK and Cancel set the
 * dialog result, forward to the form model and close the form. Closing ends the form model, and
 * disposing the form disposes the editor model.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	using Application = System.Windows.Forms.Application;
	public class NumericFormatterEditorForm : SyrofenForm
	{
		/// <summary>
		/// This is set once in the constructor. Dispose disposes it, so the form takes ownership of
		/// the editor model it is given.
		/// </summary>
		private NumericFormatterEditorModel m_numericformattereditormodel;

		#region Windows Form Designer generated code
		private Button buttonHelp;
		private GroupBox groupBox1;
		private Container components = null;

		protected Button buttonOk;
		protected Button buttonCancel;

		protected FieldDefinitionControl fieldDefinitionControlPreview;
		protected FieldDefinitionControl fieldDefinitionControlDisplayUnit;
		protected FieldDefinitionControl fieldDefinitionControlDecimalDigits;
		protected FieldDefinitionControl fieldDefinitionControlPlaces;
		protected FieldDefinitionControl fieldDefinitionControlFormatCode;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="NumericFormatterEditorForm"/> class.
		/// </summary>
		/// <param name="amodel">A amodel.</param>
		public NumericFormatterEditorForm( NumericFormatterEditorModel amodel )
			: this( new NumericFormatterFormModel( null, amodel, new UndoManager( 1 ) ) )
		{
		}

		/// <summary>
		/// Control visibility is decided here, before the form is shown, from IsUnitless and the
		/// formatter's type. Nothing else in the form changes it later.
		/// </summary>
		public NumericFormatterEditorForm( NumericFormatterFormModel aformmodel )
			: base( aformmodel )
		{
			InitializeComponent();

			m_numericformattereditormodel = aformmodel.NumericFormatterEditorModel;

			AdjustUnitlessVisibility();
			AdjustPlacesVisibility();

			InitializeHelp( buttonHelp );
			helpProviderSyrofenForm.SetHelpKeyword( this, Convert.ToString( 89999, CultureInfo.InvariantCulture ) );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( NumericFormatterEditorForm ) );
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.fieldDefinitionControlPreview = NewFieldDefinitionControl();
			this.fieldDefinitionControlDisplayUnit = NewFieldDefinitionControl();
			this.fieldDefinitionControlDecimalDigits = NewFieldDefinitionControl();
			this.fieldDefinitionControlFormatCode = NewFieldDefinitionControl();
			this.fieldDefinitionControlPlaces = NewFieldDefinitionControl();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources( this.buttonCancel, "buttonCancel" );
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderSyrofenForm.SetShowHelp( this.buttonCancel, ( (bool)( resources.GetObject( "buttonCancel.ShowHelp" ) ) ) );
			this.buttonCancel.Click += new System.EventHandler( this.buttonCancel_Click );
			// 
			// buttonHelp
			// 
			resources.ApplyResources( this.buttonHelp, "buttonHelp" );
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp( this.buttonHelp, ( (bool)( resources.GetObject( "buttonHelp.ShowHelp" ) ) ) );
			// 
			// buttonOk
			// 
			resources.ApplyResources( this.buttonOk, "buttonOk" );
			this.buttonOk.Name = "buttonOk";
			this.helpProviderSyrofenForm.SetShowHelp( this.buttonOk, ( (bool)( resources.GetObject( "buttonOk.ShowHelp" ) ) ) );
			this.buttonOk.Click += new System.EventHandler( this.buttonOk_Click );
			// 
			// fieldDefinitionControlPreview
			// 
			this.fieldDefinitionControlPreview.FieldDefinition = null;
			this.fieldDefinitionControlPreview.FieldDefinitionName = null;
			this.fieldDefinitionControlPreview.HighReadOnlyColor = true;
			this.fieldDefinitionControlPreview.InputBackColor = new Color();
			resources.ApplyResources( this.fieldDefinitionControlPreview, "fieldDefinitionControlPreview" );
			this.fieldDefinitionControlPreview.Name = "fieldDefinitionControlPreview";
			this.fieldDefinitionControlPreview.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlPreview, ( (bool)( resources.GetObject( "fieldDefinitionControlPreview.ShowHelp" ) ) ) );
			this.fieldDefinitionControlPreview.StandardCheckBox = false;
			this.fieldDefinitionControlPreview.TabStop = false;
			this.fieldDefinitionControlPreview.UnitsContextMenu = false;
			// 
			// fieldDefinitionControlDisplayUnit
			// 
			this.fieldDefinitionControlDisplayUnit.FieldDefinition = null;
			this.fieldDefinitionControlDisplayUnit.FieldDefinitionName = null;
			this.fieldDefinitionControlDisplayUnit.InputBackColor = new Color();
			resources.ApplyResources( this.fieldDefinitionControlDisplayUnit, "fieldDefinitionControlDisplayUnit" );
			this.fieldDefinitionControlDisplayUnit.Name = "fieldDefinitionControlDisplayUnit";
			this.fieldDefinitionControlDisplayUnit.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlDisplayUnit, ( (bool)( resources.GetObject( "fieldDefinitionControlDisplayUnit.ShowHelp" ) ) ) );
			this.fieldDefinitionControlDisplayUnit.StandardCheckBox = false;
			// 
			// fieldDefinitionControlDecimalDigits
			// 
			this.fieldDefinitionControlDecimalDigits.FieldDefinition = null;
			this.fieldDefinitionControlDecimalDigits.FieldDefinitionName = null;
			this.fieldDefinitionControlDecimalDigits.InputBackColor = new Color();
			resources.ApplyResources( this.fieldDefinitionControlDecimalDigits, "fieldDefinitionControlDecimalDigits" );
			this.fieldDefinitionControlDecimalDigits.Name = "fieldDefinitionControlDecimalDigits";
			this.fieldDefinitionControlDecimalDigits.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlDecimalDigits, ( (bool)( resources.GetObject( "fieldDefinitionControlDecimalDigits.ShowHelp" ) ) ) );
			this.fieldDefinitionControlDecimalDigits.StandardCheckBox = false;
			// 
			// fieldDefinitionControlFormatCode
			// 
			this.fieldDefinitionControlFormatCode.FieldDefinition = null;
			this.fieldDefinitionControlFormatCode.FieldDefinitionName = null;
			this.fieldDefinitionControlFormatCode.InputBackColor = new Color();
			resources.ApplyResources( this.fieldDefinitionControlFormatCode, "fieldDefinitionControlFormatCode" );
			this.fieldDefinitionControlFormatCode.Name = "fieldDefinitionControlFormatCode";
			this.fieldDefinitionControlFormatCode.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlFormatCode, ( (bool)( resources.GetObject( "fieldDefinitionControlFormatCode.ShowHelp" ) ) ) );
			this.fieldDefinitionControlFormatCode.StandardCheckBox = false;
			// 
			// fieldDefinitionControlPlaces
			// 
			this.fieldDefinitionControlPlaces.FieldDefinition = null;
			this.fieldDefinitionControlPlaces.FieldDefinitionName = null;
			this.fieldDefinitionControlPlaces.InputBackColor = new Color();
			resources.ApplyResources( this.fieldDefinitionControlPlaces, "fieldDefinitionControlPlaces" );
			this.fieldDefinitionControlPlaces.Name = "fieldDefinitionControlPlaces";
			this.fieldDefinitionControlPlaces.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlPlaces, ( (bool)( resources.GetObject( "fieldDefinitionControlPlaces.ShowHelp" ) ) ) );
			this.fieldDefinitionControlPlaces.StandardCheckBox = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add( this.fieldDefinitionControlPreview );
			resources.ApplyResources( this.groupBox1, "groupBox1" );
			this.groupBox1.Name = "groupBox1";
			this.helpProviderSyrofenForm.SetShowHelp( this.groupBox1, ( (bool)( resources.GetObject( "groupBox1.ShowHelp" ) ) ) );
			this.groupBox1.TabStop = false;
			// 
			// NumericFormatterEditorForm
			// 
			this.AcceptButton = this.buttonOk;
			resources.ApplyResources( this, "$this" );
			this.CancelButton = this.buttonCancel;
			this.ControlBox = false;
			this.Controls.Add( this.fieldDefinitionControlPlaces );
			this.Controls.Add( this.groupBox1 );
			this.Controls.Add( this.buttonCancel );
			this.Controls.Add( this.buttonHelp );
			this.Controls.Add( this.buttonOk );
			this.Controls.Add( this.fieldDefinitionControlDisplayUnit );
			this.Controls.Add( this.fieldDefinitionControlDecimalDigits );
			this.Controls.Add( this.fieldDefinitionControlFormatCode );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NumericFormatterEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp( this, ( (bool)( resources.GetObject( "$this.ShowHelp" ) ) ) );
			this.ShowInTaskbar = false;
			this.groupBox1.ResumeLayout( false );
			this.ResumeLayout( false );

		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if we should dispose of unmanaged resources.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing ) {

				NumericFormatterEditorModel.Dispose();

				if( components != null ) {
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		protected override void DisposeEvents()
		{
			NumericFormatterEditorModel.PositionChanged -= HandlePositionChanged;
			NumericFormatterEditorModel.FormatChanged -= HandleFormatChanged;
			NumericFormatterEditorModel.ItemsChanged -= HandleItemsChanged; 
		}

		protected override void SyrofenForm_Closed( object sender, EventArgs e )
		{
			FormModel.End();

			base.SyrofenForm_Closed( sender, e );
		}

		protected override void SyrofenForm_Load( object sender, EventArgs e )
		{
			base.SyrofenForm_Load( sender, e );

			NumericFormatterEditorModel.BeginEdit();
		}

		protected override void InitializeBindings()
		{
			// Pending messages, such as painting, are processed before the wait cursor is shown
			// for the field lookups below.
			Application.DoEvents();

			Cursor.Current = Cursors.WaitCursor;

			IBindingFieldDefinition preview = ( IBindingFieldDefinition )NumericFormatterEditorModel.FieldDefinitionNamed( "NumericFormatter.Preview" );
			fieldDefinitionControlPreview.FieldDefinition = preview;

			IBindingFieldDefinition displayUnit = ( IBindingFieldDefinition )NumericFormatterEditorModel.FieldDefinitionNamed( "NumericFormatter.DisplayUnit" );
			// The next line casts the display unit's active input control to ComboBox, so it must
			// be one. Its drop-down is widened by half, for example from 120 to 180 pixels;
			// Convert.ToInt32 rounds a half value to even.
			fieldDefinitionControlDisplayUnit.FieldDefinition = displayUnit;

			( ( ComboBox )fieldDefinitionControlDisplayUnit.ActiveInputControl ).DropDownWidth = Convert.ToInt32( ( ( ComboBox )fieldDefinitionControlDisplayUnit.ActiveInputControl ).DropDownWidth * 1.5 );

			IBindingFieldDefinition decimalDigits = ( IBindingFieldDefinition )NumericFormatterEditorModel.FieldDefinitionNamed( "NumericFormatter.DecimalDigits" );
			fieldDefinitionControlDecimalDigits.FieldDefinition = decimalDigits;

			IBindingFieldDefinition formatCode = ( IBindingFieldDefinition )NumericFormatterEditorModel.FieldDefinitionNamed( "NumericFormatter.FormatCode" );
			// When no plain format-code field exists, the station format-code field fills the same
			// control instead.
			if( formatCode != null ) {
				fieldDefinitionControlFormatCode.FieldDefinition = formatCode;
			}
			else {
				formatCode = ( IBindingFieldDefinition )NumericFormatterEditorModel.FieldDefinitionNamed( "NumericFormatter.StationFormatCode" );
				fieldDefinitionControlFormatCode.FieldDefinition = formatCode;
			}

			// For formatters other than StationFormatter, the places control stays unbound and is
			// already hidden by AdjustPlacesVisibility.
			if( HavePlaces ) {
				IBindingFieldDefinition places = ( IBindingFieldDefinition )NumericFormatterEditorModel.FieldDefinitionNamed( "NumericFormatter.Places" );
				fieldDefinitionControlPlaces.FieldDefinition = places;
			}

			Cursor.Current = Cursors.Default;
		}

		protected override void InitializeText()
		{
			Text = TextManager.Current[ Name, NumericFormatterEditorModel.NumericFormatter.Label ];
		}
		protected override void InitializeEvents()
		{
			NumericFormatterEditorModel.ItemsChanged += HandleItemsChanged;
			NumericFormatterEditorModel.FormatChanged += HandleFormatChanged;
			NumericFormatterEditorModel.PositionChanged += HandlePositionChanged;
		}

		/// <summary>
		/// InitializeComponent calls this from the constructor. An override therefore runs before a
		/// derived class's constructor body and cannot rely on fields set there.
		/// </summary>
		protected virtual FieldDefinitionControl NewFieldDefinitionControl()
		{
			return new FieldDefinitionControl();
		}

		protected override void RefreshBoundControls( object aoSender, System.EventArgs aea )
		{
			fieldDefinitionControlPreview.RefreshControls();

			// While the form is shown modally, only the preview is refreshed. The editing controls
			// are refreshed only when the form is modeless, and places only for station
			// formatters.
			if( !Modal ) {
				fieldDefinitionControlDisplayUnit.RefreshControls();
				fieldDefinitionControlDecimalDigits.RefreshControls();
				fieldDefinitionControlFormatCode.RefreshControls();

				if( HavePlaces ) {
					fieldDefinitionControlPlaces.RefreshControls();
				}
			}
		}

		#region Event handlers

		private void buttonCancel_Click( object sender, System.EventArgs e )
		{
			TraceLibrary.WriteLine( HmTraceLevel.Debug2, this, "buttonCancel_Click" );

			DialogResult = DialogResult.Cancel;

			NumericFormatterFormModel.Cancel();

			Close();
		}

		private void buttonOk_Click( object sender, System.EventArgs e )
		{
			TraceLibrary.WriteLine( HmTraceLevel.Debug2, this, "buttonOk_Click" );

			// The OK button gets no DialogResult in InitializeComponent, so the result is set here
			// before the form model's Ok and the explicit Close.
			DialogResult = DialogResult.OK;

			NumericFormatterFormModel.Ok();

			Close();
		}
		#endregion

		private void AdjustUnitlessVisibility()
		{
			if( NumericFormatterEditorModel.IsUnitless ) {
				fieldDefinitionControlDisplayUnit.Visible = false;
			}
		}

		private void AdjustPlacesVisibility()
		{
			if( !HavePlaces ) {
				fieldDefinitionControlPlaces.Visible = false;
			}
		}

		private void HandleItemsChanged( object sender, ItemsChangedEventArgs e )
		{
			// Controls are refreshed only for a modification that includes the model's current
			// position. Other change types, and edits to other items, are ignored.
			if( e.ItemChangeType == ItemChangeType.ItemsModified &&
				e.ItemIndices.Contains( NumericFormatterEditorModel.Position ) ) {
				
				RefreshBoundControls( sender, e );
			}
		}

		private void HandlePositionChanged( object sender, PositionEventArgs e )
		{
			RefreshBoundControls( sender, e );
		}

		private void HandleFormatChanged( object aobject, FormatChangeEventArgs e )
		{
			RefreshBoundControls( aobject, e );
		}

		private bool HavePlaces
		{
			get
			{
				// This is true only for a StationFormatter, the one formatter kind whose places
				// field this dialog binds and shows.
				return NumericFormatterEditorModel.NumericFormatter is StationFormatter;
			}
		}

		private NumericFormatterEditorModel NumericFormatterEditorModel
		{
			get
			{
				return m_numericformattereditormodel;
			}
		}

		private NumericFormatterFormModel NumericFormatterFormModel
		{
			get
			{
				return ( NumericFormatterFormModel )FormModel;
			}
		}
	}
}
