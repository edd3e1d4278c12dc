/*
 * Editor model for a pond table of elevation, volume and void space, shown in three columns of
 * width 15. It is graphed as elevation on the left axis against volume on the bottom axis. Both
 * Initialize methods clear their lists before adding, so a second run replaces the definitions
 * instead of duplicating them. Sorting is enabled and keyed on elevation, and ApplySort rewrites
 * the rows in the order of the supplied IDs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Collections.Ponds
{
	public class ElevationVolumeListItemCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		/// <summary>
		/// Initializing Constructor
		/// </summary>
		public ElevationVolumeListItemCollectionTableEditorModel(
			ICollectionFieldListManager aicflm, 
			string stringName, NumericPresentationManager anpm)
			: base(aicflm, stringName, anpm)
		{}

		public override bool SupportsSorting 
		{ 
			get {return true;}
		}

		protected override void InitializeFieldDefinitions()
		{
			FieldDefinitions.Clear();

			#region ***Fields and Columns***
			// Elevation uses Decimals2, volume uses VolumeDecimalsSmartAccuracy and void space
			// uses Decimals0. The graph uses the same formatters for elevation and volume.
			AddNewDomainFieldDefinition(
				"ElevationVolumeListItem_PondElevation", 
				FieldDefinitionType.UnitizedDomainFieldDefinition, 
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals2)]);

			AddNewDomainFieldDefinition(
				"ElevationVolumeListItem_PondVolume", 
				FieldDefinitionType.UnitizedDomainFieldDefinition, 
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeDecimalsSmartAccuracy)]);

			AddNewDomainFieldDefinition(
				"ElevationVolumeListItem_VoidSpace", 
				FieldDefinitionType.UnitizedDomainFieldDefinition, 
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals0)]);
			#endregion
		}

		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Clear();

			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElevationVolumeListItem_PondElevation"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElevationVolumeListItem_PondVolume"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElevationVolumeListItem_VoidSpace"), 15));

		}

		#region Graph Methods
		protected override IGraphFieldDefinition[] GraphFieldDefinitions()
		{	
			// Only elevation and volume are graphed, so void space has no slot here.
			IGraphFieldDefinition[] agfda = new IGraphFieldDefinition[2];
			IGraphFieldDefinition agfd = null;

			agfd = new UnitizedGraphFieldDefinition(
				AxisType.LeftAxis, 
				NewGenericCollectionGraphModel(), 
				(IUnitizedField)this.CollectionFieldListManager.Field("ElevationVolumeListItem_PondElevation"), 
				NumericPresentationManager[
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals2)]);
			agfda[0] = agfd;

			agfd = new UnitizedGraphFieldDefinition(
				AxisType.BottomAxis, 
				NewGenericCollectionGraphModel(), 
				(IUnitizedField)this.CollectionFieldListManager.Field("ElevationVolumeListItem_PondVolume"), 
				NumericPresentationManager[
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeDecimalsSmartAccuracy)]);
			agfda[1] = agfd;

			return agfda;
		}
		#endregion

		#region Sorting Requirement for StormSewerCollectionElementTableEditorModelBase
		/// <summary>
		/// Copies each row's elevation, volume and void space in ID order into ArrayLists, clears
		/// the collection, then adds one row per ID and writes the values back by loop position.
		/// For IDs [9, 5], position 0 gets ID 9's values and position 1 gets ID 5's.
		/// </summary>
		protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, HmIDCollection ahmidcollection)
		{
			IList ialElevation = new ArrayList(ahmidcollection.Count);
			// Despite their names, ialArea and ifieldArea handle the PondVolume field in this
			// class.
			IList ialArea = new ArrayList(ahmidcollection.Count);
			IList ialVoidSpace = new ArrayList(ahmidcollection.Count);

			IEditField ifieldElevation = (IEditField)acollectionmanager.Field("ElevationVolumeListItem_PondElevation");
			IEditField ifieldArea = (IEditField)acollectionmanager.Field("ElevationVolumeListItem_PondVolume");
			IEditField ifieldVoidSpace = (IEditField)acollectionmanager.Field("ElevationVolumeListItem_VoidSpace");

			//Grab values
			for (int i=0; i < ahmidcollection.Count; i++)
			{
				// Values are stored as plain objects, so they are written back exactly as they
				// were read, with no cast.
				ialElevation.Add(ifieldElevation.GetValue(ahmidcollection[i]));
				ialArea.Add(ifieldArea.GetValue(ahmidcollection[i]));
				ialVoidSpace.Add(ifieldVoidSpace.GetValue(ahmidcollection[i]));
			}

			//Clear collection
			acollectionmanager.Clear();

			//Resubmit values
			for (int i=0; i < ahmidcollection.Count; i++)
			{
				// Values must be read before Clear, since clearing removes their source rows. The
				// result of Add is not kept, and SetValue receives the loop index i as its row
				// argument.
				acollectionmanager.Add();
				ifieldElevation.SetValue(i, ialElevation[i]);
				ifieldArea.SetValue(i, ialArea[i]);
				ifieldVoidSpace.SetValue(i, ialVoidSpace[i]);

			}

			return acollectionmanager;
		}
		/// <summary>
		/// Elevation is the field the sort keys on.
		/// </summary>
		protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
		{
			return acollectionmanager.Field("ElevationVolumeListItem_PondElevation");
		}
		#endregion

	}
}
