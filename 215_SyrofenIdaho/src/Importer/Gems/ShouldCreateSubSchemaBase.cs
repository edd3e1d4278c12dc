/*
 * Four checks decide whether a sub-schema should be created during an import, each by inspecting
 * the importer's data source after casting it to GemsImporterDataSource. The calibrator and
 * capital-cost checks look for rows in specific tables, moving to the last record before reading
 * the count. The designer and WaterSafe checks only test whether a version-info table exists,
 * treating any exception from GetTable as its absence. Each constructor passes its data set and
 * data exchange straight to the base, whose m_dataExchange supplies the data source.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain;

namespace Syrofen.Idaho.Importer.Gems
{
    public class CalibratorShouldCreateSubSchema : ShouldCreateSubSchemaBase
    {
            #region inits
        
        public CalibratorShouldCreateSubSchema( IDomainDataSet ds, DataExchangeBase dataExchange)
            :
            base (ds, dataExchange)
        {
        }

            #endregion

        #region ShouldCreateSubSchema
        public override bool ShouldCreateSubSchema( 
            System.Collections.IDictionary subSchemaAttributes
            )
        {
            Syrofen.Domain.DaoInterop.DaoRecordset calibrationTable;
            // The cast throws InvalidCastException if the exchange holds any other kind of
            // importer data source.
            GemsImporterDataSource iDataSource = (GemsImporterDataSource)m_dataExchange.ImporterDataSource;

            //check if HMICalibration
            calibrationTable = iDataSource.GetTable("HMICalibration");
            // A DAO recordset's RecordCount covers all rows only after moving to the last one. A
            // failure here, for example on an empty table, is ignored and the count is read as it
            // stands.
            try { calibrationTable.MoveLast(); }
            catch (Exception) { }
            // Calibration rows alone are enough, so the field data set table is read only when
            // this one is empty.
            if (calibrationTable.RecordCount > 0) return true;

            //check if HMIFieldDataSet
            calibrationTable = iDataSource.GetTable("HMIFieldDataSet");
            try { calibrationTable.MoveLast(); }
            catch (Exception) { }
            return calibrationTable.RecordCount > 0;
        }
        #endregion
    }

    public class DesignerShouldCreateSubSchema : ShouldCreateSubSchemaBase
    {
            #region inits
        
        public DesignerShouldCreateSubSchema( IDomainDataSet ds, DataExchangeBase dataExchange)
            :
            base (ds, dataExchange)
        {
        }

            #endregion

        #region ShouldCreateSubSchema
        public override bool ShouldCreateSubSchema( 
            System.Collections.IDictionary subSchemaAttributes
            )
        {
            GemsImporterDataSource iDataSource = (GemsImporterDataSource)m_dataExchange.ImporterDataSource;

            //check if DGNSchemaVersionInfo
            try
            {
                // The returned recordset is discarded; all that matters is whether the lookup
                // succeeds without throwing.
                iDataSource.GetTable("DGNSchemaVersionInfo");
                return true;
            }
            catch (Exception )
            {
                 return false;
            }
        }
        #endregion
    }

    public class CapitalCostShouldCreateSubSchema : ShouldCreateSubSchemaBase
    {
        #region inits

        public CapitalCostShouldCreateSubSchema(IDomainDataSet ds, DataExchangeBase dataExchange)
            :
            base(ds, dataExchange)
        {
        }

        #endregion
    
        #region ShouldCreateSubSchema

        public override bool ShouldCreateSubSchema(
            System.Collections.IDictionary subSchemaAttributes
            )
        {
            GemsImporterDataSource iDataSource = (GemsImporterDataSource)m_dataExchange.ImporterDataSource;
            int recordCount;

            // The construction cost table is checked first, then the non-construction cost table.
            // Rows in either one make the method return true.
            Syrofen.Domain.DaoInterop.DaoRecordset constructionCostTable = iDataSource.GetTable("HMIConstructionCost");
            try
            {
                constructionCostTable.MoveLast();
                recordCount = constructionCostTable.RecordCount;
            }
            catch (Exception)
            {
                // Any failure while positioning or counting counts as an empty table. The
                // calibrator check, by contrast, still reads RecordCount after a failed MoveLast.
                recordCount = 0;
            }
            if (recordCount > 0)
            {
                try
                {
                    // The method tries to load the capital cost assembly by name. A load failure
                    // is only traced as a warning and does not change the true result.
                    System.Reflection.Assembly.Load("Syrofen.Water.CapitalCost");
                }
                catch (Exception ex)
                {
                    Support.Library.TraceLibrary.WriteLine( 
                        Support.Library.HmTraceLevel.Warning, 
                        this, 
                        "ShouldCreateSubSchema", 
                        ex );
                }
                return true;
            }

            // This is reached only when the construction cost table reported no rows or failed to
            // count.
            Syrofen.Domain.DaoInterop.DaoRecordset nonConstructionCostTable = iDataSource.GetTable("HMINonConstructionCost");
            try
            {
                nonConstructionCostTable.MoveLast();
                recordCount = nonConstructionCostTable.RecordCount;
            }
            catch (Exception)
            {
                recordCount = 0;
            }
            if (recordCount > 0)
            {
                try
                {
                    System.Reflection.Assembly.Load("Syrofen.Water.CapitalCost");
                }
                catch (Exception ex)
                {
                    Support.Library.TraceLibrary.WriteLine( 
                        Support.Library.HmTraceLevel.Warning, 
                        this, 
                        "ShouldCreateSubSchema", 
                        ex );
                }
                return true;
            }

            // Neither cost table has rows, so no sub-schema is created.
            return false;
        }
        #endregion
    }

    public class WaterSafeShouldCreateSubSchema : ShouldCreateSubSchemaBase
    {
        #region inits

        public WaterSafeShouldCreateSubSchema(IDomainDataSet ds, DataExchangeBase dataExchange)
            :
            base(ds, dataExchange)
        {
        }

        #endregion

        #region ShouldCreateSubSchema
        public override bool ShouldCreateSubSchema(
            System.Collections.IDictionary subSchemaAttributes
            )
        {
            GemsImporterDataSource iDataSource = (GemsImporterDataSource)m_dataExchange.ImporterDataSource;

            //check if this is a WSF file
            try
            {
                // This is the same presence test as the designer check, applied to the WSF
                // version-info table.
                iDataSource.GetTable("WSFSchemaVersionInfo");
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
    }
}
