/*
 * Rewrites the conduit shape codes in place after the schema update, for every conduit and every
 * physical alternative. The constructor passes the conduit manager as both source and target, and
 * the three initializer overrides register nothing, so all the work happens in RunPostUpdate. For
 * each alternative it looks at conduits that hold a local shape value. A catalog conduit (type 1)
 * gets a shape code derived from its catalog entry's shape. Any other conduit whose shape was 10
 * is moved to 30. CopyArchData runs only for the ArbitraryBottom catalog shape, and copies rise
 * and span from the catalog entry.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.NanjingII
{
	public class NanjingIIConduitMap : DomainElementMap
	{
		public NanjingIIConduitMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator) : base((int) DomainElementType.ConduitElementManager, (int) DomainElementType.ConduitElementManager, dataSetType, progressIndicator) { }

		/// <summary>
		/// These three overrides are empty on purpose, so the base map has no alternators, renamers
		/// or field maps to run for conduits.
		/// </summary>
		protected override void InitializeAlternators()
		{
		}

		protected override void InitializeFieldRenamers()
		{
		}

		protected override void InitializeFieldMaps()
		{
		}

		public override void RunPostUpdate(IDomainDataSet dataSet)
		{
			// The fields are fetched for alternative 0 and then repointed by setting
			// ActiveAlternativeID inside the loop, so one field object serves every physical
			// alternative.
			IAlternativeField conduitShapeField = (IAlternativeField)dataSet.FieldManager.AlternativeField( "ConduitShape", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, 0 );
			IAlternativeField conduitTypeField = (IAlternativeField)dataSet.FieldManager.AlternativeField( "ConduitType", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, 0 );

			IAlternativeField catalogTypeField = ( IAlternativeField )dataSet.FieldManager.AlternativeField( "CatalogPipeType_CatalogPipeID", ( int )AlternativeType.PhysicalAlternative, ( int )DomainElementType.ConduitElementManager, 0 );
			// This is a support-element field, so it is read with the catalog conduit's ID rather
			// than the conduit ID.
			IField catalogConduitShapeField = dataSet.FieldManager.SupportElementField("CatalogConduitShape", (int)SupportElementType.CatalogConduitElementManager);

			HmIDCollection conduitIDs = dataSet.DomainElementManager( (int)DomainElementType.ConduitElementManager ).ElementIDs();
			HmIDCollection alternativeManagerIDs = dataSet.AlternativeManager( (int) AlternativeType.PhysicalAlternative ).ElementIDs();

			foreach ( int alternativeManagerID in alternativeManagerIDs )
			{
				// All three fields must point at the same alternative before any conduit is read,
				// or the type, shape and catalog values would come from different alternatives.
				conduitShapeField.ActiveAlternativeID = alternativeManagerID;
				conduitTypeField.ActiveAlternativeID = alternativeManagerID;
				catalogTypeField.ActiveAlternativeID = alternativeManagerID;

				foreach ( int conduitID in conduitIDs )
				{
					// Only records held locally in the current alternative are rewritten; a
					// conduit that takes its value from another alternative is left as is in this
					// one.
					if ( conduitShapeField.AlternativeRecord().IsLocal( conduitID ) )
					{
						// This value is read for every local conduit but is only used in the else
						// branch, where the conduit type is not 1.
						int originalTypeID = ( int )conduitShapeField.GetValue( conduitID );

						if ( ( int )conduitTypeField.GetValue( conduitID ) == 1 )
						{
							object catalogConduitID = catalogTypeField.GetValue(conduitID);

							// A catalog ID that is null or not an int leaves the conduit's shape
							// unchanged.
							if (catalogConduitID != null && catalogConduitID is int)
							{
								int catalogIDValue = (int)catalogConduitID;
								// -1 marks "no match": a catalog shape missing from the switch
								// below leaves newSizeType at -1, and the shape is then not
								// written.
								int newSizeType = -1;

								// The catalog shape is looked up by the catalog entry's ID. For
								// example, a conduit of type 1 whose catalog ID points to a
								// CircularPipe entry gets 2, and one that points to a Rectangle34
								// entry gets 19.
								switch ((CatalogConduitShapeEnum)catalogConduitShapeField.GetValue(catalogIDValue))
								{
									case CatalogConduitShapeEnum.HorizontalEllipse: // horizontal ellipse
										newSizeType = 4;
										break;
									case CatalogConduitShapeEnum.InvertedArch: // inverted arch
										newSizeType = 3;
										break;
									case CatalogConduitShapeEnum.Rectangle23: // rectangle_2_3
										newSizeType = 13;
										break;
									case CatalogConduitShapeEnum.CircularPipe:
										newSizeType = 2;
										break;
									case CatalogConduitShapeEnum.ParabolicChannel:
										newSizeType = 7;
										break;
									case CatalogConduitShapeEnum.EllipticalPipe:
										newSizeType = 5;
										break;
									case CatalogConduitShapeEnum.Rectangle14:
										newSizeType = 14;
										break;
									case CatalogConduitShapeEnum.BasketHandlePipe:
										newSizeType = 6;
										break;
									case CatalogConduitShapeEnum.BoxPipe:
										newSizeType = 0;
										break;
									case CatalogConduitShapeEnum.RectTriangleChannel:
										newSizeType = 22;
										break;
									case CatalogConduitShapeEnum.Rectangle12:
										newSizeType = 15;
										break;
									case CatalogConduitShapeEnum.Rectangle34:
										newSizeType = 19;
										break;
									case CatalogConduitShapeEnum.ArbitraryBottom:
										newSizeType = 30; // Custom Shape
										// Unlike every other case, this one also edits the rise,
										// span and conduit type, so the conduit no longer reads as
										// a catalog conduit afterwards.
										CopyArchData(dataSet, conduitID, catalogIDValue, alternativeManagerID); // Set the shape data for the Arbitrary so next time we open in UI it shows the correct shape.
										( ( IEditField )conduitTypeField ).SetValue(conduitID, 0); // Set ElementType to 'User Defined Arbitrary' see: cpp\HEADERS\hmobjshared\HomApplicationLogic.h
										break;
									case CatalogConduitShapeEnum.IrregularNatural:
										newSizeType = 18;
										break;
									case CatalogConduitShapeEnum.IrregularModified:
										newSizeType = 16;
										break;
									case CatalogConduitShapeEnum.IrregularStandard:
										newSizeType = 17;
										break;
									case CatalogConduitShapeEnum.Circular34:
										newSizeType = 12;
										break;
									case CatalogConduitShapeEnum.Circular58:
										newSizeType = 8;
										break;
									case CatalogConduitShapeEnum.Circular23:
										newSizeType = 1;
										break;
									case CatalogConduitShapeEnum.Modified:
										newSizeType = 20;
										break;
								}

								// Writes only when a case matched; the shape code is written
								// through the currently active alternative.
								if (newSizeType > -1)
								{
									( ( IEditField )conduitShapeField ).SetValue(conduitID, newSizeType);
								}
							}
						}
						else if (originalTypeID == 10)			// change user defined arbitrary type to user defined datatable
						{
							( ( IEditField )conduitShapeField ).SetValue( conduitID, 30 );
						}
					}
				}
			}
		}

		/// <summary>
		/// Copies the catalog entry's rise and span onto one conduit. The fields are fetched with
		/// the given alternative ID directly instead of through ActiveAlternativeID, and new field
		/// objects are created on each call.
		/// </summary>
		private void CopyArchData(IDomainDataSet domainDataSet, int conduitID, int catalogConduitID, int alternativeID)
		{
			IAlternativeField conduitRiseField = domainDataSet.FieldManager.AlternativeField("ConduitRise", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, alternativeID) as IAlternativeField;
			IAlternativeField conduitSpanField = domainDataSet.FieldManager.AlternativeField("ConduitSpan", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, alternativeID) as IAlternativeField;

			IUnitizedField catalogConduitRiseField = domainDataSet.FieldManager.SupportElementField("CatalogConduitRise", (int)SupportElementType.CatalogConduitElementManager) as IUnitizedField;
			IUnitizedField catalogConduitSpanField = domainDataSet.FieldManager.SupportElementField("CatalogConduitSpan", (int)SupportElementType.CatalogConduitElementManager) as IUnitizedField;

			( ( IUnitizedField )conduitRiseField ).WorkingUnitIndex = catalogConduitRiseField.WorkingUnitIndex;
			( ( IUnitizedField )conduitSpanField ).WorkingUnitIndex = catalogConduitSpanField.WorkingUnitIndex;

			( ( IEditField )conduitRiseField ).SetValue(conduitID, catalogConduitRiseField.GetDoubleValue(catalogConduitID));
			( ( IEditField )conduitSpanField ).SetValue(conduitID, catalogConduitSpanField.GetDoubleValue(catalogConduitID));
		}
	}
}
