/*
 * Imports drainage network areas into a domain data set. The project wrapper creates domain
 * elements by type, and the area importer first creates an element for each usable area, then
 * fills that element's fields. CreateAllAreas must run before SetData, because SetData skips any
 * area whose HMId is not positive. An area with real geometry gets its polygon closed; an area
 * without it but with a same-named node gets a placeholder polygon around that node; any other
 * area gets an error notification and no element.
 */
using Syrofen.Drawing.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain;
using System;
using System.Windows.Forms;
using Zalveria.MicroStation.Telremex.Data;

namespace Zalveria.MicroStation.Telremex.Import
{
    public class DrainageImporterProject : DrainageProjectBase
    {
        private DrainageLibraryImporter m_libraryImporter = null;

        public DrainageImporterProject( IDomainDataSet pDomainDataSet )
            : base( pDomainDataSet )
        {
        }

        /// <summary>
        /// Adds a new element to the manager for the given type and returns the id from Add, which
        /// callers store as the area's HMId.
        /// </summary>
        public int CreateDomainElement( DomainElementType domType )
        {
            return DomainDataSet.DomainElementManager( ( int )domType ).Add();
        }

        public DrainageLibraryImporter Library
        {
            get
            {
                return m_libraryImporter;
            }
        }
    }
    public class DrainageAreaImporter : DrainageAreaProcessor
    {
        public DrainageAreaImporter( DrainageImporterProject pProj )
            : base( pProj )
        {
        }

        public virtual Boolean CreateAllAreas()
        {
            // Null entries in the area map are skipped, so they never get an element.
            foreach ( DrainageNetworkArea area1 in ProjectData.AreaMap.Values )
            {
                if ( area1 != null )
                {
                    DrainageImporterProject proj = ( DrainageImporterProject )ProjectData;
                    if ( area1.HasGeometry && area1.HasRealGeometry )
                    {
                        area1.HMId = proj.CreateDomainElement( ( DomainElementType )area1.DomainElementType() );
                    }
                    else
                    {
                        // An area without real geometry still gets an element when a node shares
                        // its name, since SetData can then draw a placeholder around that node;
                        // otherwise the error uses id -1 because no element exists.
                        if ( proj.Node( area1.Name ) != null ) // check for orphaned areas
                        {
                            area1.HMId = proj.CreateDomainElement( ( DomainElementType )area1.DomainElementType() );
                        }
                        else
                        {
                            ProjectData.AddNotification( area1.DomainElementType(), -1, NotificationLevel.Error, "UnknownCatchmentGeometry" );
                        }
                    }
                }
            }
            return true;
        }
        #region SetData

        protected void SetData( DrainageNetworkArea pArea )
        {
            // Fields are set up on first use, so either SetData overload can be called without
            // prior setup.
            if ( !this.Initialized )
            {
                this.InitializeFields( true );
            }
            if ( pArea != null )
            {
                int area_id = pArea.HMId;
                // An id of zero or less means CreateAllAreas made no element for this area, so
                // nothing is written.
                if ( area_id > 0 )
                {
                    this.SetValue( LabelField, area_id, pArea.Name );
                    this.SetValue( NotesField, area_id, TextManager.Current["TelremexImportedArea"] );
                    this.SetValue( ActiveTopologyField, area_id, true );
                    this.SetValue( UseScaledAreaField, area_id, false );
                    this.SetValue( UserDefinedAreaField, area_id, pArea.Area );
                    this.SetValue( IsMSElementField, area_id, pArea.HasMSElement );
                    this.SetValue( MSElementField, area_id, pArea.ElementRef );
                    this.SetValue( BaseCValueField, area_id, pArea.BaseCValue );
                    this.SetValue( RunoffMethodField, area_id, Syrofen.StormSewer.RunoffMethodTypeEnum.RationalMethodType );
                    // The outflow node is found by the area's name and is linked only if that node
                    // already has a positive element id.
                    DrainageNetworkNode drainageNetworkNode = ( ( DrainageImporterProject )ProjectData ).Node( pArea.Name );
                    if ( drainageNetworkNode != null && drainageNetworkNode.HMId > 0 )
                    {
                        this.SetValue( OutflowNodeField, area_id, drainageNetworkNode.HMId );
                    }
                    this.SetValue( TOCField, area_id, pArea.TOC );
                    this.SetValue( CValueField, area_id, pArea.CValue );
                    // The sub-area collection is filled only when there are at least two
                    // sub-areas; a single area uses CValueField alone.
                    if ( pArea.NumberOfSubAreas > 1 )
                    {
                        var list = this.GetValue( RationalCollectionField, area_id ) as ICollectionFieldListManager;
                        this.CollectionCField = list.Field( "SubareaCollection_RunoffCoefficient" );
                        this.CollectionPercentAreaField = list.Field( "SubareaCollection_PercentOfTotalArea" );
                        double area_sum = 0;
                        for ( int i = 0; i < pArea.NumberOfSubAreas; ++i )
                        {
                            int new_index = list.Add();
                            this.SetValue( CollectionCField, new_index, pArea.CFactorAtIndex( i ) );
                            area_sum += pArea.AreaAtIndex( i );
                        }
                        // Percentages are shares of the summed sub-area sizes, e.g. sizes 2 and 6
                        // give a sum of 8 and percents 25 and 75; with a zero sum no percentages
                        // are written, which avoids dividing by zero.
                        if ( area_sum > 0 )
                        {
                            for ( int i = 0; i < pArea.NumberOfSubAreas; ++i )
                            {
                                this.SetValue( CollectionPercentAreaField, i, pArea.AreaAtIndex( i ) * 100 / area_sum );
                            }
                        }
                        this.SetValue( RationalCollectionField, area_id, list );
                    }
                    if ( pArea.HasGeometry && pArea.HasRealGeometry )
                    {
                        GeometryPoint[] new_points = pArea.Points;
                        // Closes the ring when the first and last points differ, e.g. A,B,C,D
                        // becomes A,B,C,D,A; Array.Resize makes a new array, so the area's own
                        // Points stay unchanged.
                        if ( pArea.Points[0] != pArea.Points[pArea.Points.Length - 1] )
                        {
                            Array.Resize<GeometryPoint>( ref new_points, pArea.Points.Length + 1 );
                            new_points[pArea.Points.Length] = pArea.Points[0];
                        }
                        SetValue( LinkGeometryField, area_id, new GeometryPoint[][] { new_points } );
                    }
                    else
                    {
                        // Unlike the error in CreateAllAreas, this is a warning tied to the real
                        // element id, because the element exists.
                        ProjectData.AddNotification( pArea.DomainElementType(), pArea.HMId, NotificationLevel.Warning, "UnknownCatchmentGeometry" );
                        DrainageNetworkNode node = ( ( DrainageImporterProject )ProjectData ).Node( pArea.Name );
                        if ( node != null )
                        {
                            GeometryPoint location = ( GeometryPoint )node.Point;
                            // The placeholder polygon is built from the node's location and a
                            // point 10 units above it in y.
                            GeometryPoint new_point = new GeometryPoint( location.x, location.y + 10 );
                            GeometryPoint[] points = MathLibrary.BuildPolygon( location, new_point, 5 );

                            SetValue( LinkGeometryField, area_id, new GeometryPoint[][] { points } );
                        }
                    }
                }
            }
            return;
        }

        /// <summary>
        /// This overload does nothing with the network it is given.
        /// </summary>
        public virtual void SetData( DrainageNetwork pNetwork )
        {
            return;
        }

        public virtual void SetData()
        {
            if ( !this.Initialized )
            {
                this.InitializeFields( true );
            }
            // The do-while runs only after a first successful MoveNext, so an empty map writes
            // nothing; null values are passed on and ignored by SetData(area).
            var is2 = ProjectData.AreaMap.GetEnumerator();
            if ( is2 != null && is2.MoveNext() )
            {
                do
                {
                    var area1 = is2.Value as DrainageNetworkArea;
                    this.SetData( area1 );
                } while ( is2.MoveNext() );
            }            
            return;
        }
        #endregion
    }
}
