/*
 * Turns each InRoads area in the import project's area map into a catchment element, writing
 * notes, area, time of concentration, outflow node and closed polygon geometry against the current
 * element id. Areas without a predefined area get geometry built around their outflow node's
 * point. Missing or unmatched node labels produce information notifications instead. SizeData is a
 * plain holder for conduit cross-section and roughness values.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework;
using Syrofen.Mapping;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;

using Syrofen.StormSewer.Support.InRoads.Data;


namespace Syrofen.StormSewer.Support.InRoads.Import
{
	public class SizeData 
	{
		public string	shape;
		public string	material;
		public string	label;
		public double	rise;
		public double	span;
		public double	topRadius;
		public double	bottomRadius;
		public double	bottomDistance;
		public double  cornerRadius;
		public double	fullArea;
		public double	mannings;
		public double	kutters;
		public double	darcy;
		public double	hazen;
		public double	thickness;
		public string	pLabel;
		public unsafe sbyte * id;
		public int		CatalogConduitClassID;
		public int		shapeType;
		public ValueType Size;
	}

	public class InRoadsAreaImporter : InRoadsDomainElementImporter
	{
		/// <summary>
		/// Passing CatchmentElementManager makes every value set by this importer land on catchment
		/// elements.
		/// </summary>
		public InRoadsAreaImporter( InRoadsImportProject pProj, InRoadsElementProcessor processorData ) : base( pProj, processorData, DomainElementType.CatchmentElementManager ) {}
		
		protected override void SetData ( InRoadsElement pElement )
		{
			// Base values are written first, then the area-specific fields below for the same
			// CurrentId.
			base.SetData( pElement );
			InRoadsArea inRoadsArea = pElement as InRoadsArea;
			if( inRoadsArea != null )
			{
				SetValue( "Notes", CurrentId, TextManager.Current[ "InRoadsImportedArea", new string[0] ] );
				SetValue( "Hydrologic_UseScaledArea", CurrentId, false );
				SetValue( "Hydrologic_Area", CurrentId, inRoadsArea.Area );
				SetValue( "Hydrologic_TimeOfConcentration", CurrentId, inRoadsArea.TimeOfConcentration );
				// Null here means the label matched no imported node, which the else branch
				// reports.
				InRoadsElement attachedNode = ImportProject.GetNodeForLabel( inRoadsArea.AttachedTo );
				if( attachedNode != null )
				{
					// Nodes without an id of zero or more are silently skipped: no outflow node,
					// no generated geometry, no notification.
					if( attachedNode.HMId > -1 )
					{
						SetValue( "Hydrologic_OutflowNode", CurrentId, attachedNode.HMId );

						if( !inRoadsArea.HasPredefinedArea )
						{
							// A failure while building geometry is only written to the console, so
							// the import carries on with this area.
							try
							{
								InRoadsNode inRoadsNode = attachedNode as InRoadsNode;
								if( inRoadsNode != null )
								{
									inRoadsArea.InitializeGeometryBasedOnOutflowNode( (GeometryPoint)inRoadsNode.Point );
									ImportProject.AddNotification( (int)DomainElementType.CatchmentElementManager, CurrentId, NotificationLevel.Information, "InRoads_UnknownCatchmentGeometry" );
								}
							}
							catch( Exception ex )
							{
								System.Console.WriteLine( ex.Message );
							}
						}
					}
				}
				else
				{
					// A non-empty label that matched nothing is reported as invalid, while a null
					// or empty label is reported as missing.
					if( inRoadsArea.AttachedTo != null && inRoadsArea.AttachedTo.Length > 0 )
					{
						ImportProject.AddNotification( (int)DomainElementType.CatchmentElementManager, inRoadsArea.HMId, NotificationLevel.Information, "InRoadsInvalidAttachedNode", "InRoads" );
					}
					else
					{
						ImportProject.AddNotification( (int)DomainElementType.CatchmentElementManager, inRoadsArea.HMId, NotificationLevel.Information, "InRoadsNoAttachedNode", "InRoads" );
					}

				}

				SetGeometryData( inRoadsArea );
			}
		}

		/// <summary>
		/// Supplies the area map entries as the elements this importer processes.
		/// </summary>
		protected override IDictionaryEnumerator GetEnumerator()
		{
			return ImportProject.AreaMap.GetEnumerator();
		}
		
		protected void SetGeometryData ( InRoadsArea pArea )
		{
			GeometryPoint[][] multiParts;
			// Closes the ring when the first and last points differ: A, B, C becomes A, B, C, A,
			// stored as one part.
			if ( pArea.Points [0] != pArea.Points [pArea.Points.Length - 1] )
			{
				GeometryPoint[] newPoints = new GeometryPoint [pArea.Points.Length + 1];
				for ( int i = 0; i < pArea.Points.Length; i ++ )
				{
					newPoints [i] = pArea.Points [i];
				}
				newPoints [newPoints.Length - 1] = pArea.Points [0];
				multiParts = new GeometryPoint[1][]{newPoints};
			}
			else
			{
				multiParts = new GeometryPoint[1][]{pArea.Points};
			}
			SetValue( "HMIGeometry", CurrentId, multiParts );
		}

	}
}
