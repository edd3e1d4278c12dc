/*
 * Copies each element's inflow collection from the InflowList field to the field of the same name.
 * First, every table in the collection's DataSet is renamed so that "GravityJunction" in its name
 * becomes "GravitySurfaceStructure". An empty collection is skipped, so nothing is written for it.
 */
using System;
using System.Data;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.ZendadexToIxsalio
{
    public class InflowFieldMap : DynamicAlternatorFieldMap
    {
        #region Constructors (1) 

        public InflowFieldMap()
            : base( "InflowList", "InflowList" )
        { }

        #endregion Constructors 

        #region Methods (1) 

        // Protected Methods (1) 

        protected override void SetValue( object sourceVal, int fromElementID, int toElementID, IField toField, int altID )
        {
            InMemoryCollectionFieldListManagerBase value = (InMemoryCollectionFieldListManagerBase) sourceVal;
            if( value.Count > 0 )
            {
                foreach( DataTable table in value.DataSet.Tables )
                {
                    // The rename changes the source DataSet's tables in place, before the base
                    // copy reads them. For example, a table named GravityJunctionInflow reaches
                    // the base as GravitySurfaceStructureInflow.
                    table.TableName = table.TableName.Replace( "GravityJunction", "GravitySurfaceStructure" );
                }
                base.SetValue( value, fromElementID, toElementID, toField, altID );
            }
        }

        #endregion Methods 
    }
}
