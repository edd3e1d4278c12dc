/*
 * Shows an IDF curve as a two-column view-only table of time against rainfall intensity. It builds
 * on the selectable collection base, and its column names must match the definitions it registers.
 * Both values are formatted through the numeric presentation manager.
 */
namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary
{
	public class IDFCurveTableEditorModel : Syrofen.Framework.Adapting.SelectableCollectionElementTableEditorModelBase
	{
		/// <summary>
		/// Everything goes to the selectable base; this class adds only its fields and columns.
		/// </summary>
		public IDFCurveTableEditorModel( 
			Syrofen.Domain.ICollectionFieldListManager aicflm, 
			string name, 
			Syrofen.Framework.Manager.NumericPresentationManager anpm ) 
			: base( aicflm, name, anpm )
		{ }

		#region IEditModelTable Members
		public override bool AllowNew
		{
			get { return true; }
		}

		public override bool AllowEdit
		{
			get { return true; }
		}

		public override bool AllowRemove
		{
			get { return true; }
		}
		#endregion

		#region SyrofenMethods.Framework.Adapting
		protected override void InitializeFieldDefinitions()
		{
			Syrofen.Support.Support.IField field = null;

			// Time uses the hours-minutes-seconds formatter.
			field = this.CollectionFieldListManager.Field( "IDFCurve_IDFTime" );
			this.FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName( Syrofen.Framework.Support.StandardNumericFormatters.TimeInHoursMinutesSeconds )] ) );		

			// Intensity uses the RainfallInHoursDividedByFeetSquared formatter.
			field = this.CollectionFieldListManager.Field( "IDFCurve_IDFIntensity" );
			this.FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName( Syrofen.Framework.Support.StandardNumericFormatters.RainfallInHoursDividedByFeetSquared )] ) );		

			// Only allow viewing, no editing, in order to avoid the relationship mapping complexity
			for( int i = 0; i < this.FieldDefinitions.Count; i++ )
			{
				( this.FieldDefinitions[ i ] 
					as Syrofen.Framework.Adapting.DomainFieldDefinition ).SetSupportsSetValues( false );
			}
		}

		/// <summary>
		/// There are two 15-wide columns, time first and intensity second. Each looks up a
		/// definition by a name registered in InitializeFieldDefinitions.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			this.ColumnDefinitions.Add( new Syrofen.Framework.Adapting.ColumnDefinition(
				this.FieldDefinitionNamed( "IDFCurve_IDFTime" ), 15 ) );
			this.ColumnDefinitions.Add( new Syrofen.Framework.Adapting.ColumnDefinition(
				this.FieldDefinitionNamed( "IDFCurve_IDFIntensity" ), 15 ) );
		}
		#endregion
	}
}
