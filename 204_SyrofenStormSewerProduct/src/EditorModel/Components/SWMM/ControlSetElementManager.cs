/*
 * Provides editing models for control set elements, which hold a block of control text and a unit
 * system choice. When a new control set is created, its unit system is seeded from the flow
 * display unit. GetDefaultUnit collapses that unit onto one of six flow units, and the private
 * enum exposes those same six values as labeled choices. The list view model shows the label and
 * the enumerated unit system. The report model is fixed to one element and has no results section.
 */
using System;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.EditorModel.Components.SWMM
{
	public class ControlSetElementEditorModel : GraphicalSupportElementEditorModelBase
	{
		public ControlSetElementEditorModel(
			string astringName,
			int aintElementTypeId,
			IModelingElementManager amanager,
			NumericPresentationManager npm,
			SupportElementEventChannel channel,
			UndoManager undomanager,
			IApplicationModel aapplicationmodel)
			:
			base( astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
		{
		}

		#region Accessors
		/// <summary>
		/// Control sets can be edited, created and removed through this model; all three
		/// permissions are overridden to a fixed true.
		/// </summary>
		public override bool AllowEdit
		{
			get
			{
				return true;
			}
		}

		public override bool AllowNew
		{
			get
			{
				return true;
			}
		}

		public override bool AllowRemove
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region Initializors
		/// <summary>
		/// The unit system attribute is written for the new id, as the integer value of the chosen
		/// UnitIndex, before the base initialization runs.
		/// </summary>
		protected override void InitializeNewElement( int id )
		{
			IEditField ief = this.AttributeNamed( "ControlSet_UnitSystem" );
			ief.SetValue( id, ( int )this.GetDefaultUnit() );

			base.InitializeNewElement( id );
		}

		protected override string NextElementLabel()
		{
			return UntitledNameLibrary.NewElementLabel( TextManager.Current["ControlSet"], this.Manager );
		}

		protected override void InitializeFieldDefinitions()
		{
			IEditField ief = null;

			this.FieldDefinitions.Add( this.NewLabelFieldDefinition( this ) );

			ief = this.AttributeNamed( "ControlSet_ControlsText" );
			// The control text is a plain domain field with no numeric formatting.
			this.FieldDefinitions.Add( new DomainFieldDefinition( this, ief, ief.Name, ief.DefaultValue ) );

			ief = this.AttributeNamed( "ControlSet_UnitSystem" );
			// The same attribute gets two field definitions: a choice field under the attribute's
			// name, and an enumerated choice named with an Enum suffix whose labels come from
			// ControlSet_UnitSystemEnum. The list view column looks up this second definition by
			// name.
			this.FieldDefinitions.Add( ChoiceFieldDefinitionFactory.New( ief.Name, this, ( IEnumeratedField )ief ) );
			this.FieldDefinitions.Add( new EnumeratedChoiceDomainFieldDefinition( this, ief, ief.Name + "Enum", ief.DefaultValue, typeof( ControlSet_UnitSystemEnum ), ief.Name ) );
		}

		/// <summary>
		/// Maps the current flow display unit to a supported unit, with paired units sharing one
		/// result. For example, GallonsPerDay returns GallonsPerMinute and MillionLitersPerDay
		/// returns MegaLitersPerDay, while CubicMetersPerSecond, LitersPerSecond and MGD are
		/// returned unchanged.
		/// </summary>
		private UnitConversionManager.UnitIndex GetDefaultUnit()
		{
			Unit unit = base.NumericPresentationManager["flow"].DisplayUnit;
			UnitConversionManager.UnitIndex index = UnitConversionManager.Current.UnitIndexFor( unit );

			switch ( index )
			{
				case UnitConversionManager.UnitIndex.CubicFeetPerSecond:
				case UnitConversionManager.UnitIndex.CubicFeetPerMinute:							//US CFS
					return UnitConversionManager.UnitIndex.CubicFeetPerSecond;
				case UnitConversionManager.UnitIndex.MillionLitersPerDay:
				case UnitConversionManager.UnitIndex.MegaLitersPerDay:								//SI MLD
					return UnitConversionManager.UnitIndex.MegaLitersPerDay;
				case UnitConversionManager.UnitIndex.CubicMetersPerSecond:
				case UnitConversionManager.UnitIndex.LitersPerSecond:
				case UnitConversionManager.UnitIndex.MGD:							//SI CMS, SI LPS, US MGD
					return index;
				case UnitConversionManager.UnitIndex.GallonsPerDay:
				case UnitConversionManager.UnitIndex.GallonsPerMinute:								//US GPM
					return UnitConversionManager.UnitIndex.GallonsPerMinute;
				default:
					// Any other unit falls back by unit system: a label key equal to si in any
					// letter case gives LitersPerSecond, and anything else gives
					// CubicFeetPerSecond.
					return unit.UnitSystem.LabelKey.ToLower() != "si" ?
						UnitConversionManager.UnitIndex.CubicFeetPerSecond :							//Default US
						UnitConversionManager.UnitIndex.LitersPerSecond;								//Default SI
			}
		}
		#endregion

		#region Types
		/// <summary>
		/// Each member's value equals a UnitIndex value, and every value GetDefaultUnit can return
		/// has a member here, so a seeded unit system always matches one of these choices.
		/// </summary>
		private enum ControlSet_UnitSystemEnum
		{
			US_CFSType = (int)UnitConversionManager.UnitIndex.CubicFeetPerSecond,
			US_GPMType = (int)UnitConversionManager.UnitIndex.GallonsPerMinute,
			US_MGDType = (int)UnitConversionManager.UnitIndex.MGD,
			SI_CMSType = (int)UnitConversionManager.UnitIndex.CubicMetersPerSecond,
			SI_LPSType = (int)UnitConversionManager.UnitIndex.LitersPerSecond,
			SI_MLDType = (int)UnitConversionManager.UnitIndex.MegaLitersPerDay,
		}
		#endregion
	}

	public class ControlSetElementListViewEditorModel : ControlSetElementEditorModel
	{
		public ControlSetElementListViewEditorModel(
			string astringName,
			int aintElementTypeId,
			IModelingElementManager amanager,
			NumericPresentationManager npm,
			SupportElementEventChannel channel,
			UndoManager undomanager,
			IApplicationModel aapplicationmodel)
			:
			base( astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
		{
			// Column definitions are built here in the constructor body, after base construction
			// has finished. The override clears the list first, so this call leaves exactly two
			// columns.
			this.InitializeColumnDefinitions();
		}

		/// <summary>
		/// Every row uses image index 0, whatever the position.
		/// </summary>
		public override int GetIndexOfImageAt(int aposition)
		{
			return 0;
		}

		protected override void InitializeColumnDefinitions()
		{
			this.ColumnDefinitions.Clear();
			this.ColumnDefinitions.Add( new ColumnDefinition( this.FieldDefinitionNamed( "Label" ), 15 ) );
			// The label column has width 15 and the enumerated unit system text has width 60.
			this.ColumnDefinitions.Add( new ColumnDefinition( this.FieldDefinitionNamed( "ControlSet_UnitSystemEnum" ), 60 ) );
		}
	}

	public class ControlSetElementReportEditorModel : ControlSetElementEditorModel, IReportEditorModelEx
	{
		public ControlSetElementReportEditorModel(
			string astringName,
			int aintElementTypeId,
			IModelingElementManager amanager,
			NumericPresentationManager npm,
			SupportElementEventChannel channel,
			UndoManager undomanager,
			int aintId,
			IApplicationModel aapplicationmodel)
			:
			base( astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
		{
			// Only aintId remains in the element ids, at position 0, so the report covers that
			// single control set.
			this.ElementIds.Clear();
			this.ElementIds.Add( aintId );
			this.Position = 0;
		}

		#region Compute Reporter Implementation
		/// <summary>
		/// Returns null for any ids.
		/// </summary>
		public override Syrofen.Framework.Support.ReportSectionCollection NewElementResultsReportSection(Syrofen.Support.Support.HmIDCollection ids)
		{
			// No results exist for control set element
			// return null
			return null;
		}
		#endregion
	}
}
