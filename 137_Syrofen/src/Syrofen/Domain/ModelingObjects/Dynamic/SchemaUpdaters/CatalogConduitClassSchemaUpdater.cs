using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters
{
	/// <summary>
	/// The updater migrates catalog conduits to the class and size layout and re-points
	/// physical-alternative pipes and cross sections to the new entries. CanConvert should be true
	/// before Convert or ConvertClosedIrregularChannels runs.
	/// </summary>
	public class CatalogConduitClassSchemaUpdater
	{
		private IDomainDataSet m_domainDataSet;

		public CatalogConduitClassSchemaUpdater( IDomainDataSet domainDataSet ) 
		{
			m_domainDataSet = domainDataSet;
		}

		/// <summary>
		/// Test the DomainDataSet for the presence of elements and fields that should exist if we need to convert from one 
		/// schema version to another.
		/// </summary>
		/// <returns>True indicates the class/size schema is present and the conversion can take place.</returns>
		public bool CanConvert()
		{
			// The old-to-new conversion is only possible when the catalog conduit type already
			// defines the ClassSizeCollection field.
			IDomainDataSetType domainDataSetType = DomainDataSet.DomainDataSetType();
			if ( domainDataSetType.SupportElementTypeExists( (int)SupportElementType.CatalogConduitElementManager ) )
			{
				ISupportElementType type = domainDataSetType.SupportElementType( (int)SupportElementType.CatalogConduitElementManager );
				if ( type.FieldTypeExists( "ClassSizeCollection" ) ) 
					return true;
			}

			return false;
		}

		/// <summary>
		/// Convert data where it has already been modeled using the schema of the previous version.
		/// </summary>
		public void Convert()
		{		
			ISupportElementManager catalogConduitManager = DomainDataSet.SupportElementManager( (int)SupportElementType.CatalogConduitElementManager );

			IField rise = catalogConduitManager.SupportElementField("CatalogConduitRise");
			IField diameterOrWidth = catalogConduitManager.SupportElementField("CatalogConduitDiameter");
			SortContextCollection sortContext = new SortContextCollection();
			sortContext.Add( rise, SortOrder.Ascending );
			sortContext.Add( diameterOrWidth, SortOrder.Ascending );

			// Sorting by rise and then diameter decides the order in which sizes are added inside
			// each class. That order is carried through the grouping lists.
			HmIDCollection catalogConduitIds = (HmIDCollection)catalogConduitManager.SelectElementIDs( sortContext, new FilterContextCollection() );
			// The try keeps catalogConduitIds from leaking when any later step throws, including a
			// failed cast or a missing field.
			try
			{
			
			IEditField labelField = catalogConduitManager.ModelingElementField("Label") as IEditField;
			IField availableForDesignField = catalogConduitManager.SupportElementField("CatalogConduit_AvailableForDesign");
			IDictionary labelsById = labelField.GetValues( catalogConduitIds );
			IDictionary availableForDesignById = availableForDesignField.GetValues( catalogConduitIds );
			IField manningsNRoughnessField = catalogConduitManager.SupportElementField("ConstantRoughnessType_ManningsN");
			IField kuttersNRoughnessField = catalogConduitManager.SupportElementField("ConstantRoughnessType_KuttersN");
			IField darceyWeisbachERoughnessField = catalogConduitManager.SupportElementField("ConstantRoughnessType_DarcyWeisbachE");
			IField hazenWilliamsCRoughnessField = catalogConduitManager.SupportElementField("ConstantRoughnessType_HazenWilliamsC");
			IHmIDToDoubleDictionary manningsNRoughnessById = (IHmIDToDoubleDictionary)manningsNRoughnessField.GetValues( catalogConduitIds );
			IHmIDToDoubleDictionary kuttersNRoughnessById = (IHmIDToDoubleDictionary)kuttersNRoughnessField.GetValues( catalogConduitIds );
			IHmIDToDoubleDictionary darceyWeisbachERoughnessById = (IHmIDToDoubleDictionary)darceyWeisbachERoughnessField.GetValues( catalogConduitIds );
			IHmIDToDoubleDictionary hazenWilliamsCRoughnessById = (IHmIDToDoubleDictionary)hazenWilliamsCRoughnessField.GetValues( catalogConduitIds );
			IEditField shapeTypeField = catalogConduitManager.SupportElementField("CatalogConduitShape") as IEditField;
			IEditField materialField = catalogConduitManager.SupportElementField("CatalogConduit_Material") as IEditField;
			IEnumeratedMember[] supportedShapes = ((IEnumeratedField)shapeTypeField).GetEnumeratedMembers();
			IDictionary<CatalogConduitShapeEnum, string> shapeLabels = new Dictionary<CatalogConduitShapeEnum, string>(supportedShapes.Length);
			// Add throws if two enumerated members share the same value. The label map supplies
			// the class label, written as "<shape label> - <material>".
			for ( int i = 0; i < supportedShapes.Length; i++ ) shapeLabels.Add( (CatalogConduitShapeEnum)supportedShapes[i].EnumerationValue, supportedShapes[i].Label );

			// This is the tricky bit... we need to assemble our information correctly to be able to add Class & Size. Here we sort
			// the information on a per shape & material basis.
			IDictionary<CatalogConduitShapeEnum, IDictionary<string, IList<int>>> idsByShapeAndMaterial = new Dictionary<CatalogConduitShapeEnum, IDictionary<string, IList<int>>>(catalogConduitIds.Count);
			// Every selected ID lands in exactly one shape and material list.
			for ( int i = 0; i < catalogConduitIds.Count; i++ )
			{
				CatalogConduitShapeEnum shape = (CatalogConduitShapeEnum)shapeTypeField.GetValue( catalogConduitIds[i] );
				if ( !idsByShapeAndMaterial.ContainsKey( shape ))
					idsByShapeAndMaterial.Add( shape, new Dictionary<string,IList<int>>( catalogConduitIds.Count ));
				
				string material = (string)materialField.GetValue( catalogConduitIds[i] );
				// A null or empty material is grouped under "<unknown>", and that text then
				// becomes the new class's material and label suffix.
				if ( String.IsNullOrEmpty(material) )
					material = "<unknown>";
				
				if ( !idsByShapeAndMaterial[shape].ContainsKey( material ))
					idsByShapeAndMaterial[shape].Add( material, new List<int>( catalogConduitIds.Count ));

				idsByShapeAndMaterial[shape][material].Add( catalogConduitIds[i] );
			}

			// Make a dictionary to store our results (old id's to new id's) then get a list of references for the cross
			// element / field to store our size refs in.
			IDictionary<int, KeyValuePair<int, Guid>> oldToNewSizeMap = new Dictionary<int, KeyValuePair<int,Guid>>( catalogConduitIds.Count );
			// Only one list manager is used for every class. AddSize points it at each class by
			// setting ActiveElementID before adding a row.
			ICrossElementFieldListManager crossElementFieldListMgr = catalogConduitManager.CrossElementFieldListManager( "ClassSizeCollection", new SortContextCollection(), new FilterContextCollection() );
			IDictionary<int, bool> catalogConduitIdsToDelete = new Dictionary<int, bool>( catalogConduitIds.Count );

			// Now we know our shapes and materials and by which reference we can access the relevant information. 
			// For each shape & material we add a class then for each class we add all relevation sizes.
			foreach ( KeyValuePair<CatalogConduitShapeEnum, IDictionary<string, IList<int>>> shapeByMaterial in idsByShapeAndMaterial )
			{
				CatalogConduitShapeEnum shape = shapeByMaterial.Key;
				switch ( shape )
				{
					// Closed triangular channels get no class here and are never added to the
					// delete list, so their old entries are left in place.
					case CatalogConduitShapeEnum.ClosedTriangularChannel:
						break;
					// Closed irregular channels are not added to the delete list here.
					// ConvertClosedIrregularChannels migrates and deletes them.
					case CatalogConduitShapeEnum.ClosedIrregularChannel:
						// Handled separately after the first schema change..
						break;
					// Each shape and material pair gets one new class entry. Every old entry in
					// that pair becomes a size in the class. Two circular concrete entries and one
					// circular steel entry therefore give two classes, holding 2 sizes and 1 size.
					default:
						foreach ( KeyValuePair<string, IList<int>> materialById in shapeByMaterial.Value )
						{
							string material = materialById.Key;

							// Add the catalog conduit
							int catalogConduitClassID = catalogConduitManager.Add();
							shapeTypeField.SetValue( catalogConduitClassID, (int)shape );
							materialField.SetValue( catalogConduitClassID, material );
							labelField.SetValue( catalogConduitClassID, shapeLabels[shape] + " - " + material );

							for ( int i = 0; i < materialById.Value.Count; i++ )
							{
								int oldID = materialById.Value[i];
								Guid newGuid = AddSize( crossElementFieldListMgr, catalogConduitManager, shape, catalogConduitClassID, oldID, (string)labelsById[oldID], 
									(bool)availableForDesignById[oldID], manningsNRoughnessById[oldID], kuttersNRoughnessById[oldID], darceyWeisbachERoughnessById[oldID], hazenWilliamsCRoughnessById[oldID] );
								// Add throws if an old ID is already present. Each ID appears in
								// exactly one shape and material list, because the grouping loop
								// visits every selected ID once.
								oldToNewSizeMap.Add( oldID, new KeyValuePair<int, Guid>( catalogConduitClassID, newGuid ) );
								((IEditField)availableForDesignField).SetValue( catalogConduitClassID, (bool)availableForDesignById[oldID] );
									
								// The bool value is never read. The dictionary only serves as a
								// set of IDs that are deleted after every alternative has been
								// re-pointed.
								if ( !catalogConduitIdsToDelete.ContainsKey( oldID ) )
									catalogConduitIdsToDelete.Add( oldID, false );
							}
						}

						break;
				}
			}

			// Now we have made sure we have a size reference for each of these old catalog conduits, we need to go through 
			// all catalog conduits on pipes & cross sectons and match them up. We need to do this for each alternative. The
			// process, in a nutshell, is as follows:
			// Get all the pipes that have catalog conduits on them.
			// Get their old ID.. the old ID references another record that says if they were on a Closed Conduit or a Cross Section
			// Look up the corresponding new ID in the Dictionary.
			// Now look through the cross sections that have pipe types that match the catalog conduit new ID - test whether they
			// have a match for either material or shape and class.
			// Walla.

			// Get the alternative ids
			IDomainElementManager pipeElementManager = DomainDataSet.DomainElementManager( (int)DomainElementType.ConduitElementManager );
			IDomainElementManager crossSectionNodeManager = DomainDataSet.DomainElementManager( (int)DomainElementType.CrossSectionNodeElementManager );
			IAlternativeManager altManager = DomainDataSet.AlternativeManager( (int)AlternativeType.PhysicalAlternative );
			HmIDCollection alternativeIds = altManager.ElementIDs();

			// It'll help uf update per alternative..
			IField catalogConduitRefOnPipeField = DomainDataSet.FieldManager.AlternativeField( "ConduitType", "Physical", "Conduit", 0 );
			// Every alternative field is fetched once with alternative 0, then re-targeted per
			// scenario through ActiveAlternativeID.
			IEditField catalogPipeIdOnPipeField = DomainDataSet.FieldManager.AlternativeField( "CatalogPipeType_CatalogPipeID", "Physical", "Conduit", 0 ) as IEditField;
			IEditField catalogPipeSizeOnPipeField = DomainDataSet.FieldManager.AlternativeField( "CatalogPipeType_CatalogPipeSize", "Physical", "Conduit", 0 ) as IEditField;
			IField crossSectionRefOnCrossSectionField = DomainDataSet.FieldManager.AlternativeField( "CrossSectionType", "Physical", "CrossSectionNode", 0 );
			IEditField catalogConduitIdOnCrossSectionField = DomainDataSet.FieldManager.AlternativeField( "CatalogCrossSectionType_CatalogConduitID", "Physical", "CrossSectionNode", 0 ) as IEditField;
			IEditField catalogConduitSizeOnCrossSectionField = DomainDataSet.FieldManager.AlternativeField( "CatalogCrossSectionType_CatalogConduitSIze", "Physical", "CrossSectionNode", 0 ) as IEditField;
			
			// Create, for the purpose of matching pipes or cross sections, FilterContext collections for our catalog conduits
			// that we can re-use through the pipes/cross sections.
			FilterContextCollection catalogConduitsOnPipesFilterContext = new FilterContextCollection();
			// Pipes are selected per old catalog conduit: a conduit-type value of 1 plus a catalog
			// pipe ID equal to the old ID. Entry 1 is the ID condition, and its Value is
			// overwritten for each map entry further down, so the order of these two Adds matters.
			catalogConduitsOnPipesFilterContext.Add( catalogConduitRefOnPipeField, ComparisonOperator.EqualTo, 1 ); // 1 is closed conduit
			catalogConduitsOnPipesFilterContext.Add( catalogPipeIdOnPipeField, ComparisonOperator.EqualTo, 0 );
			FilterContextCollection catalogConduitsOnCrossSectionFilterContext = new FilterContextCollection();
			catalogConduitsOnCrossSectionFilterContext.Add( crossSectionRefOnCrossSectionField, ComparisonOperator.EqualTo, 1 ); // 1 is closed conduit
			catalogConduitsOnCrossSectionFilterContext.Add( catalogConduitIdOnCrossSectionField, ComparisonOperator.EqualTo, 0 );

			for ( int aID = 0; aID < alternativeIds.Count; aID++ )
			{
				int altId = alternativeIds[aID];

				// Alterative field setting
				((IAlternativeField)catalogConduitRefOnPipeField).ActiveAlternativeID = altId;
				((IAlternativeField)catalogPipeIdOnPipeField).ActiveAlternativeID = altId;
				((IAlternativeField)catalogPipeSizeOnPipeField).ActiveAlternativeID = altId;
				((IAlternativeField)crossSectionRefOnCrossSectionField).ActiveAlternativeID = altId;
				((IAlternativeField)catalogConduitIdOnCrossSectionField).ActiveAlternativeID = altId;
				((IAlternativeField)catalogConduitSizeOnCrossSectionField).ActiveAlternativeID = altId;

				// Alternative filter context setting
				for ( int j = 0; j < catalogConduitsOnPipesFilterContext.Count; j++ ) catalogConduitsOnPipesFilterContext[j].AlternativeID = altId;

				// Cost grows with alternatives times old entries, because each pair runs its own
				// pipe query and cross-section query. With 3 alternatives and 200 old entries,
				// that comes to 600 pipe selections and 600 cross-section selections.
				foreach ( KeyValuePair<int, KeyValuePair<int, Guid>> oldToNewClassEntry in oldToNewSizeMap )
				{
					// Pipes
					catalogConduitsOnPipesFilterContext[1].Value = oldToNewClassEntry.Key; // Look for the 'old' id (it's still used)
					HmIDCollection pipesToMatch = null;
					try
					{
						// Get the matching pipes:
						pipesToMatch = (HmIDCollection)pipeElementManager.SelectElementIDs( new SortContextCollection(), catalogConduitsOnPipesFilterContext );
						if ( pipesToMatch != null && pipesToMatch.Count > 0 )
						{
							for ( int i = 0; i < pipesToMatch.Count; i++ )
							{
								// Set the ID (yes, the 'new' class ID)
								catalogPipeIdOnPipeField.SetValue( pipesToMatch[i], oldToNewClassEntry.Value.Key );
								// Pipes now hold two values: the new class ID, and the size GUID
								// as a string. Together these identify a single size within the
								// class.
								catalogPipeSizeOnPipeField.SetValue( pipesToMatch[i], oldToNewClassEntry.Value.Value.ToString() );
							}
						}
					}
					finally { DisposeLibrary.SafeDispose( ref pipesToMatch ); }
					
					// Cross sections
					catalogConduitsOnCrossSectionFilterContext[1].Value = oldToNewClassEntry.Key;
					// The cross-section filter's alternative is set here, once per map entry. The
					// pipe filter's alternative is set once per alternative, above this loop.
					for ( int j = 0; j < catalogConduitsOnCrossSectionFilterContext.Count; j++ ) catalogConduitsOnCrossSectionFilterContext[j].AlternativeID = altId;
					HmIDCollection sectionsToMatch = null;
					try
					{
						sectionsToMatch = (HmIDCollection)crossSectionNodeManager.SelectElementIDs( new SortContextCollection(), catalogConduitsOnCrossSectionFilterContext );
						if ( sectionsToMatch != null && sectionsToMatch.Count > 0 )
						{
							for ( int i = 0; i < sectionsToMatch.Count; i++ )
							{
								catalogConduitIdOnCrossSectionField.SetValue( sectionsToMatch[i], oldToNewClassEntry.Value.Key );
								catalogConduitSizeOnCrossSectionField.SetValue( sectionsToMatch[i], oldToNewClassEntry.Value.Value.ToString() );
							}
						}
					}
					finally { DisposeLibrary.SafeDispose( ref sectionsToMatch ); }
				}
			}

			// Finally - downrange delete all the old entries..
			foreach ( KeyValuePair<int, bool> idAndIsMarkedForDelete in catalogConduitIdsToDelete )
			{
				// The Exists check lets the loop run on when an old entry has already been
				// removed.
				if ( catalogConduitManager.Exists( idAndIsMarkedForDelete.Key ) )  // might already be deleted.
				catalogConduitManager.Delete( idAndIsMarkedForDelete.Key );
			}

			}
			finally { DisposeLibrary.SafeDispose( ref catalogConduitIds ); }
		}

		/// <summary>
		/// Clean up closed irregular channels that cannot support arrays - these will crap out the program, so we remove the array here.
		/// Note that this is in a seperate method to the above method so that we can track these elements independently - and WetArcLength wasn't going to 
		/// be calculated consistently from the 'normal' closed conduits (i.e. it's a new parameter).
		/// </summary>
		public void ConvertClosedIrregularChannels()
		{
			// This pass handles only closed irregular channels. Their depth-width curves have to
			// be copied row by row into a nested list held by each size.
			ISupportElementManager catalogConduitManager = DomainDataSet.SupportElementManager( (int)SupportElementType.CatalogConduitElementManager );

			IField shapeFilterField = catalogConduitManager.SupportElementField("CatalogConduitShape");
			FilterContextCollection filterContext = new FilterContextCollection();
			// Only closed irregular channels are selected, which makes the shape check in the
			// grouping loop below redundant but harmless.
			filterContext.Add( shapeFilterField, ComparisonOperator.EqualTo, (int)CatalogConduitShapeEnum.ClosedIrregularChannel );
			IEditField labelField = catalogConduitManager.ModelingElementField("Label") as IEditField;
			SortContextCollection sortContext = new SortContextCollection();
			sortContext.Add( labelField, SortOrder.Ascending );

			HmIDCollection catalogConduitIds = (HmIDCollection)catalogConduitManager.SelectElementIDs( sortContext, filterContext );
			try
			{
			
			IField availableForDesignField = catalogConduitManager.SupportElementField("CatalogConduit_AvailableForDesign");
			IDictionary labelsById = labelField.GetValues( catalogConduitIds );
			IDictionary availableForDesignById = availableForDesignField.GetValues( catalogConduitIds );
			IField manningsNRoughnessField = catalogConduitManager.SupportElementField("ConstantRoughnessType_ManningsN");
			IField kuttersNRoughnessField = catalogConduitManager.SupportElementField("ConstantRoughnessType_KuttersN");
			IField darceyWeisbachERoughnessField = catalogConduitManager.SupportElementField("ConstantRoughnessType_DarcyWeisbachE");
			IField hazenWilliamsCRoughnessField = catalogConduitManager.SupportElementField("ConstantRoughnessType_HazenWilliamsC");
			IHmIDToDoubleDictionary manningsNRoughnessById = (IHmIDToDoubleDictionary)manningsNRoughnessField.GetValues( catalogConduitIds );
			IHmIDToDoubleDictionary kuttersNRoughnessById = (IHmIDToDoubleDictionary)kuttersNRoughnessField.GetValues( catalogConduitIds );
			IHmIDToDoubleDictionary darceyWeisbachERoughnessById = (IHmIDToDoubleDictionary)darceyWeisbachERoughnessField.GetValues( catalogConduitIds );
			IHmIDToDoubleDictionary hazenWilliamsCRoughnessById = (IHmIDToDoubleDictionary)hazenWilliamsCRoughnessField.GetValues( catalogConduitIds );
			IEditField shapeTypeField = catalogConduitManager.SupportElementField("CatalogConduitShape") as IEditField;
			IEditField materialField = catalogConduitManager.SupportElementField("CatalogConduit_Material") as IEditField;
			IEnumeratedMember[] supportedShapes = ((IEnumeratedField)shapeTypeField).GetEnumeratedMembers();
			IDictionary<CatalogConduitShapeEnum, string> shapeLabels = new Dictionary<CatalogConduitShapeEnum, string>(supportedShapes.Length);
			for ( int i = 0; i < supportedShapes.Length; i++ ) shapeLabels.Add( (CatalogConduitShapeEnum)supportedShapes[i].EnumerationValue, supportedShapes[i].Label );

			// This is the tricky bit... we need to assemble our information correctly to be able to add Class & Size. Here we sort
			// the information on a per shape & material basis.
			IDictionary<CatalogConduitShapeEnum, IDictionary<string, IList<int>>> idsByShapeAndMaterial = new Dictionary<CatalogConduitShapeEnum, IDictionary<string, IList<int>>>(catalogConduitIds.Count);
			for ( int i = 0; i < catalogConduitIds.Count; i++ )
			{
				CatalogConduitShapeEnum shape = (CatalogConduitShapeEnum)shapeTypeField.GetValue( catalogConduitIds[i] );
				// This guards against unexpected shapes even though the filter already restricts
				// the selection.
				if ( shape == CatalogConduitShapeEnum.ClosedIrregularChannel )
				{
					if ( !idsByShapeAndMaterial.ContainsKey( shape ))
						idsByShapeAndMaterial.Add( shape, new Dictionary<string,IList<int>>( catalogConduitIds.Count ));
					
					string material = (string)materialField.GetValue( catalogConduitIds[i] );
					if ( String.IsNullOrEmpty(material) )
						material = "<unknown>";
					
					if ( !idsByShapeAndMaterial[shape].ContainsKey( material ))
						idsByShapeAndMaterial[shape].Add( material, new List<int>( catalogConduitIds.Count ));

					idsByShapeAndMaterial[shape][material].Add( catalogConduitIds[i] );
				}
			}

			// Make a dictionary to store our results (old id's to new id's) then get a list of references for the cross
			// element / field to store our size refs in.
			IDictionary<int, KeyValuePair<int, Guid>> oldToNewSizeMap = new Dictionary<int, KeyValuePair<int,Guid>>( catalogConduitIds.Count );
			ICrossElementFieldListManager crossElementFieldListMgr = catalogConduitManager.CrossElementFieldListManager( "ClassSizeCollection", new SortContextCollection(), new FilterContextCollection() );
			IDictionary<int, bool> catalogConduitIdsToDelete = new Dictionary<int, bool>( catalogConduitIds.Count );

			IField availableClassSizesField = catalogConduitManager.SupportElementField( "ClassSizeCollection" );
			IField availableSizesElevationWidthField = catalogConduitManager.SupportElementField( "ElevationWidthCurve" );

			// Now we know our shapes and materials and by which reference we can access the relevant information. 
			// For each shape & material we add a class then for each class we add all relevation sizes.
			foreach ( KeyValuePair<CatalogConduitShapeEnum, IDictionary<string, IList<int>>> shapeByMaterial in idsByShapeAndMaterial )
			{
				CatalogConduitShapeEnum shape = shapeByMaterial.Key;
				switch ( shape )
				{
					case CatalogConduitShapeEnum.ClosedIrregularChannel:
						foreach ( KeyValuePair<string, IList<int>> materialById in shapeByMaterial.Value )
						{
							string material = materialById.Key;

							// Add the catalog conduit
							int catalogConduitClassID = catalogConduitManager.Add();
							shapeTypeField.SetValue( catalogConduitClassID, (int)shape );
							materialField.SetValue( catalogConduitClassID, material );
							labelField.SetValue( catalogConduitClassID, shapeLabels[shape] + " - " + material );

							// Make two things - new elements for each shape:
							ICollectionFieldListManager closedIrregularClassSizeCollection = (ICollectionFieldListManager)availableClassSizesField.GetValue( catalogConduitClassID );
							IEditField nestedClosedIrregularChannelGuidField = closedIrregularClassSizeCollection.Field( "ClassSizeCollection_Guid" ) as IEditField;
							IEditField nestedClosedIrregularChannelLabelField = closedIrregularClassSizeCollection.Field( "ClassSizeCollection_Label" ) as IEditField;
							IEditField nestedClosedIrregularChannelAvailableForDesignField = closedIrregularClassSizeCollection.Field( "ClassSizeCollection_AvailableForDesign" ) as IEditField;
							IEditField nestedClosedIrregularChannelManningsNField = closedIrregularClassSizeCollection.Field( "ClassSizeCollection_ManningsN" ) as IEditField;
							IEditField nestedClosedIrregularChannelKuttersNField = closedIrregularClassSizeCollection.Field( "ClassSizeCollection_KuttersN" ) as IEditField;
							IEditField nestedClosedIrregularChannelDarcyWeisbachEField = closedIrregularClassSizeCollection.Field( "ClassSizeCollection_DarcyWeisbachE" ) as IEditField;
							IEditField nestedClosedIrregularChannelHazenWilliamsCField = closedIrregularClassSizeCollection.Field( "ClassSizeCollection_HazenWilliamsC" ) as IEditField;
							// Every migrated size gets a shape type of 0 in this field.
							IEditField nestedClosedIrregularChannelShapeTypeField = closedIrregularClassSizeCollection.Field( "DummyShapeType" ) as IEditField;
							IField nestedClosedIrregularChannelElevationWidthCurveField = closedIrregularClassSizeCollection.Field( "IrregClosedDepthWidthCurve" );

							for ( int i = 0; i < materialById.Value.Count; i++ )
							{
								int oldID = materialById.Value[i];

								// Each old entry's elevation-width curve is read in rows, with
								// elevation and width kept at the same index j.
								ICollectionFieldListManager oldConduitElevationWidthCurveList = (ICollectionFieldListManager)availableSizesElevationWidthField.GetValue( oldID );
								IUnitizedField oldConduitElevationField = oldConduitElevationWidthCurveList.Field( "ElevationWidthCurve_IrregClosedElevation" ) as IUnitizedField;
								IUnitizedField oldConduitWidthField = oldConduitElevationWidthCurveList.Field( "ElevationWidthCurve_IrregClosedWidth" ) as IUnitizedField;

								int index = closedIrregularClassSizeCollection.Add();
								Guid guid = Guid.NewGuid();
								nestedClosedIrregularChannelGuidField.SetValue( index, guid.ToString() );
								nestedClosedIrregularChannelLabelField.SetValue( index, (string)labelsById[oldID] );
								nestedClosedIrregularChannelAvailableForDesignField.SetValue( index, (bool)availableForDesignById[oldID] );
								nestedClosedIrregularChannelManningsNField.SetValue( index, manningsNRoughnessById[oldID] );
								nestedClosedIrregularChannelKuttersNField.SetValue( index, kuttersNRoughnessById[oldID] );
								nestedClosedIrregularChannelDarcyWeisbachEField.SetValue( index, darceyWeisbachERoughnessById[oldID] );
								nestedClosedIrregularChannelHazenWilliamsCField.SetValue( index, hazenWilliamsCRoughnessById[oldID] );
								// The nested curve list belongs to the size row just added, so it
								// has to be fetched after closedIrregularClassSizeCollection.Add.
								nestedClosedIrregularChannelShapeTypeField.SetValue( index, 0 );

								ICollectionFieldListManager nestedClosedIrregularChannelElevationWidthList = (ICollectionFieldListManager)nestedClosedIrregularChannelElevationWidthCurveField.GetValue( index );
								IEditField nestedClosedIrregularChannelElevationField = nestedClosedIrregularChannelElevationWidthList.Field( "IrregClosedDepthWidthCurve_IrregClosedElevation" ) as IEditField;
								IEditField nestedClosedIrregularChannelWidthField = nestedClosedIrregularChannelElevationWidthList.Field( "IrregClosedDepthWidthCurve_IrregClosedWidth" ) as IEditField;
								// An empty old curve produces a size with an empty depth-width
								// curve.
								for ( int j = 0; j < oldConduitElevationWidthCurveList.Count; j++ )
								{
									int addedIndex = nestedClosedIrregularChannelElevationWidthList.Add();
									nestedClosedIrregularChannelElevationField.SetValue( addedIndex, oldConduitElevationField.GetDoubleValue( j ) );
									nestedClosedIrregularChannelWidthField.SetValue( addedIndex, oldConduitWidthField.GetDoubleValue( j ) );
								}
								((IEditField)nestedClosedIrregularChannelElevationWidthCurveField).SetValue( index, nestedClosedIrregularChannelElevationWidthList );

								oldToNewSizeMap.Add( oldID, new KeyValuePair<int, Guid>( catalogConduitClassID, guid ) );
								((IEditField)availableForDesignField).SetValue( catalogConduitClassID, (bool)availableForDesignById[oldID] );
									
								if ( !catalogConduitIdsToDelete.ContainsKey( oldID ) )
									catalogConduitIdsToDelete.Add( oldID, false );
							}

							((IEditField)availableClassSizesField).SetValue( catalogConduitClassID, closedIrregularClassSizeCollection );
						}

						break;
					default:
						break;
				}
			}

			// Now we have made sure we have a size reference for each of these old catalog conduits, we need to go through 
			// all catalog conduits on pipes and match them up. We need to do this for each alternative. The
			// process, in a nutshell, is as follows:
			// Get all the pipes that have catalog conduits on them.
			// Get their old ID.. the old ID references another record that says if they were on a Closed Conduit or a Cross Section
			// Look up the corresponding new ID in the Dictionary.
			// Walla.

			 // Get the alternative ids
			IDomainElementManager pipeElementManager = DomainDataSet.DomainElementManager( (int)DomainElementType.ConduitElementManager );
			IDomainElementManager crossSectionNodeManager = DomainDataSet.DomainElementManager( (int)DomainElementType.CrossSectionNodeElementManager );
			IAlternativeManager altManager = DomainDataSet.AlternativeManager( (int)AlternativeType.PhysicalAlternative );
			HmIDCollection alternativeIds = altManager.ElementIDs();

			// It'll help uf update per alternative..
			IField catalogConduitRefOnPipeField = DomainDataSet.FieldManager.AlternativeField( "ConduitType", "Physical", "Conduit", 0 );
			IEditField catalogPipeIdOnPipeField = DomainDataSet.FieldManager.AlternativeField( "CatalogPipeType_CatalogPipeID", "Physical", "Conduit", 0 ) as IEditField;
			IEditField catalogPipeSizeOnPipeField = DomainDataSet.FieldManager.AlternativeField( "CatalogPipeType_CatalogPipeSize", "Physical", "Conduit", 0 ) as IEditField;
			
			// Create, for the purpose of matching pipes, a FilterContext collection for our catalog conduits
			// that we can re-use through the pipes.
			FilterContextCollection catalogConduitsOnPipesFilterContext = new FilterContextCollection();
			catalogConduitsOnPipesFilterContext.Add( catalogConduitRefOnPipeField, ComparisonOperator.EqualTo, 1 ); // 1 is closed conduit
			catalogConduitsOnPipesFilterContext.Add( catalogPipeIdOnPipeField, ComparisonOperator.EqualTo, 0 );

			for ( int aID = 0; aID < alternativeIds.Count; aID++ )
			{
				int altId = alternativeIds[aID];

				// Alterative field setting
				((IAlternativeField)catalogConduitRefOnPipeField).ActiveAlternativeID = altId;
				((IAlternativeField)catalogPipeIdOnPipeField).ActiveAlternativeID = altId;
				((IAlternativeField)catalogPipeSizeOnPipeField).ActiveAlternativeID = altId;

				for ( int j = 0; j < catalogConduitsOnPipesFilterContext.Count; j++ ) catalogConduitsOnPipesFilterContext[j].AlternativeID = altId;

				foreach ( KeyValuePair<int, KeyValuePair<int, Guid>> oldToNewClassEntry in oldToNewSizeMap )
				{
					// Pipes
					catalogConduitsOnPipesFilterContext[1].Value = oldToNewClassEntry.Key; // Look for the 'old' id (it's still used)
					HmIDCollection pipesToMatch = null;
					try
					{
						// Get the matching pipes:
						pipesToMatch = (HmIDCollection)pipeElementManager.SelectElementIDs( new SortContextCollection(), catalogConduitsOnPipesFilterContext );
						if ( pipesToMatch != null && pipesToMatch.Count > 0 )
						{
							for ( int i = 0; i < pipesToMatch.Count; i++ )
							{
								// Set the ID (yes, the 'new' class ID)
								catalogPipeIdOnPipeField.SetValue( pipesToMatch[i], oldToNewClassEntry.Value.Key );
								catalogPipeSizeOnPipeField.SetValue( pipesToMatch[i], oldToNewClassEntry.Value.Value.ToString() );
							}
						}
					}
					finally { DisposeLibrary.SafeDispose( ref pipesToMatch ); }
				}
			}

			// Finally - downrange delete all the old entries..
			foreach ( KeyValuePair<int, bool> idAndIsMarkedForDelete in catalogConduitIdsToDelete )
			{
				if ( catalogConduitManager.Exists( idAndIsMarkedForDelete.Key ) )  // might already be deleted.
				catalogConduitManager.Delete( idAndIsMarkedForDelete.Key );
			}

			}
			finally { DisposeLibrary.SafeDispose( ref catalogConduitIds ); }
		}

		/// <summary>
		/// Adds a size to the given catalog conduit class, copying the shape dependent values from the old catalog conduit.
		/// </summary>
		/// <returns>guid used</returns>
		private Guid AddSize( ICrossElementFieldListManager xcflm, ISupportElementManager catalogConduitManager, CatalogConduitShapeEnum shape, int catalogConduitClassID, int oldID, string label, bool isAvailableForDesign, double manningsN, double kuttersN, double darceyWeisbachE, double hazenWilliamsC )
		{
			// The shared list manager has to be re-targeted to the class before Add, or the size
			// row would go to whichever class was active before.
			xcflm.ActiveElementID = catalogConduitClassID;
			int added = xcflm.Add();
			Guid guid = Guid.NewGuid();
			IEditField guidField = xcflm.Field("ClassSizeCollection_Guid") as IEditField;
			guidField.SetValue( added, guid.ToString() );
			// Old and new fields are paired by position. For a given shape, both lists have to be
			// added in the same order.
			FieldCollection oldFields = new FieldCollection();
			FieldCollection newFields = new FieldCollection();

			// These roughness fields are common
			oldFields.Add( catalogConduitManager.SupportElementField("ConstantRoughnessType_ManningsN") );
			oldFields.Add( catalogConduitManager.SupportElementField("ConstantRoughnessType_KuttersN") );
			oldFields.Add( catalogConduitManager.SupportElementField("ConstantRoughnessType_DarcyWeisbachE") );
			oldFields.Add( catalogConduitManager.SupportElementField("ConstantRoughnessType_HazenWilliamsC") );
			newFields.Add( xcflm.Field("ClassSizeCollection_ManningsN") );
			newFields.Add( xcflm.Field("ClassSizeCollection_KuttersN") );
			newFields.Add( xcflm.Field("ClassSizeCollection_DarcyWeisbachE") );
			newFields.Add( xcflm.Field("ClassSizeCollection_HazenWilliamsC") );

			switch ( shape )
			{
				case CatalogConduitShapeEnum.CircularPipe:
					oldFields.Add( catalogConduitManager.SupportElementField("CatalogConduitDiameter") );
					newFields.Add( xcflm.Field("ClassSizeCollection_InsideDiameter") );
					break;
				case CatalogConduitShapeEnum.Archbarrel:
					oldFields.Add( catalogConduitManager.SupportElementField("CatalogConduitRise") );
					oldFields.Add( catalogConduitManager.SupportElementField("CatalogConduitSpan") );
					oldFields.Add( catalogConduitManager.SupportElementField("PipeArchType_FullArea") );
					oldFields.Add( catalogConduitManager.SupportElementField("PipeArchType_BottomRadius") );
					oldFields.Add( catalogConduitManager.SupportElementField("PipeArchType_CornerRadius") );
					oldFields.Add( catalogConduitManager.SupportElementField("PipeArchType_TopRadius") );
					oldFields.Add( catalogConduitManager.SupportElementField("PipeArchType_BottomDistance") );
					newFields.Add( xcflm.Field("ClassSizeCollection_Rise") );
					newFields.Add( xcflm.Field("ClassSizeCollection_Span") );
					newFields.Add( xcflm.Field("ClassSizeCollection_FullArea") );
					newFields.Add( xcflm.Field("ClassSizeCollection_BottomRadius") );
					newFields.Add( xcflm.Field("ClassSizeCollection_CornerRadius") );
					newFields.Add( xcflm.Field("ClassSizeCollection_TopRadius") );
					newFields.Add( xcflm.Field("ClassSizeCollection_BottomDistance") );
					break;
				case CatalogConduitShapeEnum.BoxPipe:
				case CatalogConduitShapeEnum.EllipticalPipe:
				case CatalogConduitShapeEnum.VerticalEllipse:
				case CatalogConduitShapeEnum.EggPipe:
				case CatalogConduitShapeEnum.ClosedRectangularChannel:
				case CatalogConduitShapeEnum.ClosedParabolicChannel:
					oldFields.Add( catalogConduitManager.SupportElementField("CatalogConduitRise") );
					oldFields.Add( catalogConduitManager.SupportElementField("CatalogConduitSpan") );
					newFields.Add( xcflm.Field("ClassSizeCollection_Rise") );
					newFields.Add( xcflm.Field("ClassSizeCollection_Span") );
					break;
				case CatalogConduitShapeEnum.TrapezoidalChannel:
					oldFields.Add( catalogConduitManager.SupportElementField("CatalogConduitRise") );
					oldFields.Add( catalogConduitManager.SupportElementField("TrapezoidalChannelType_BottomWidth") );
					oldFields.Add( catalogConduitManager.SupportElementField("TrapezoidalChannelType_RightSideSlope") );
					oldFields.Add( catalogConduitManager.SupportElementField("TrapezoidalChannelType_LeftSideSlope") );
					newFields.Add( xcflm.Field("ClassSizeCollection_Rise") );
					newFields.Add( xcflm.Field("ClassSizeCollection_BottomWidth") );
					newFields.Add( xcflm.Field("ClassSizeCollection_RightSideSlope") );
					newFields.Add( xcflm.Field("ClassSizeCollection_LeftSideSlope") );
					break;
				case CatalogConduitShapeEnum.ClosedTrapezoidalChannel:
				case CatalogConduitShapeEnum.ClosedParabolicChannelHLock:
				case CatalogConduitShapeEnum.ClosedParabolicChannelRobbins:
				case CatalogConduitShapeEnum.ClosedRoundhouseMoldedChannel:
				case CatalogConduitShapeEnum.ClosedCircularChannel:
				case CatalogConduitShapeEnum.ClosedSierraChannel:
				case CatalogConduitShapeEnum.ClosedARapidTHorseshoeTunnel:
					// Note that these are 'undocumented' values that exist if the channel is 'closed' via other shapes
					oldFields.Add( catalogConduitManager.SupportElementField("CatalogConduitRise") );
					newFields.Add( xcflm.Field("ClassSizeCollection_Rise") );
					break;
				case CatalogConduitShapeEnum.RectRoundChannel: // This is a rect round channel type
					oldFields.Add( catalogConduitManager.SupportElementField("CatalogConduitRise") );
					oldFields.Add( catalogConduitManager.SupportElementField("CatalogConduitSpan") );
					oldFields.Add( catalogConduitManager.SupportElementField("RectRoundChannelType_RectBottomRadius") );
					newFields.Add( xcflm.Field("ClassSizeCollection_Rise") );
					newFields.Add( xcflm.Field("ClassSizeCollection_Span") );
					newFields.Add( xcflm.Field("ClassSizeCollection_RectBottomRadius") );
					break;
				case CatalogConduitShapeEnum.RectTriangleChannel: // so is this
					oldFields.Add( catalogConduitManager.SupportElementField("CatalogConduitRise") );
					oldFields.Add( catalogConduitManager.SupportElementField("CatalogConduitSpan") );
					oldFields.Add( catalogConduitManager.SupportElementField("RectTriangleChannelType_RectTriangleTriangleHeight") );
					newFields.Add( xcflm.Field("ClassSizeCollection_Rise") );
					newFields.Add( xcflm.Field("ClassSizeCollection_Span") );
					newFields.Add( xcflm.Field("ClassSizeCollection_RectTriangleTriangleHeight") );
					break;
				case CatalogConduitShapeEnum.PowerChannel:
					oldFields.Add( catalogConduitManager.SupportElementField("CatalogConduitRise") );
					oldFields.Add( catalogConduitManager.SupportElementField("CatalogConduitSpan") );
					oldFields.Add( catalogConduitManager.SupportElementField("PowerChannelType_PowerExponenet") );
					newFields.Add( xcflm.Field("ClassSizeCollection_Rise") );
					newFields.Add( xcflm.Field("ClassSizeCollection_Span") );
					// The new field name copies the old field name's spelling, so it must not be
					// corrected on one side only.
					newFields.Add( xcflm.Field("ClassSizeCollection_PowerExponenet") );	// not a typo!
					break;
				default:
					// NOT supported.
					break;
			}

			// If the two lists ever differ in length, nothing is copied at all, not even
			// roughness. Only the label and the design flag are set.
			if ( oldFields.Count == newFields.Count )
			{
				for ( int i = 0; i < oldFields.Count; i++ )
				{
					IEditField field = (IEditField)newFields[i];
					IField oldField = oldFields[i];
					// The working unit of the new field is matched to the old one before the raw
					// value is moved. Otherwise the value would be read in one unit and written as
					// another.
					if ( field is IUnitizedField && oldField is IUnitizedField )
						((IUnitizedField)field).WorkingUnitIndex = ((IUnitizedField)oldField).WorkingUnitIndex;
					field.SetValue( added, oldField.GetValue( oldID ) );
				}
			}

			IEditField labelField = xcflm.Field("ClassSizeCollection_Label") as IEditField;
			labelField.SetValue( added, label );

			IEditField isAvailableForDesignField = xcflm.Field("ClassSizeCollection_AvailableForDesign") as IEditField;
			isAvailableForDesignField.SetValue( added, isAvailableForDesign );

			return guid;
		}

		/// <summary>
		/// This is the data set given to the constructor. Every manager and field is looked up
		/// through it.
		/// </summary>
		private IDomainDataSet DomainDataSet 
		{ 
			get { return m_domainDataSet; } 
		}
	}
}
