/*
 * Reads a submodel file as the source of a domain-to-domain import into a target data set. Open
 * works on a temporary copy of the file. Base geometry and topology alternatives are not imported;
 * they are mapped by position onto the target's base alternatives of the same type. GetLabel
 * exposes source labels for label matching, and a scenario whose alternative reference changed is
 * reported only when its source element was matched.
 */
using System;
using System.IO;

using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Domain.DataExchange.Submodels
{
    public abstract class SubmodelToDomainDataSource : DomainToDomainDataSourceBase
    {
        #region Fields

        /// <summary>
        /// Set only by the constructor that takes a target data set; BaseAlternativeIDs reads it
        /// for geometry and topology alternatives.
        /// </summary>
        IDomainDataSet m_targetDomainDataSet;
        string m_submodelFileName;

        #endregion

        #region Construcors

        public SubmodelToDomainDataSource( IDomainDataSet targetDomainDataSet )
            : base( null )
        {
            m_targetDomainDataSet = targetDomainDataSet;
        }

        public SubmodelToDomainDataSource()
        {
        }
        #endregion

        #region Methods

        public override HmIDCollection BaseAlternativeIDs( string alternativeType )
        {
            HmIDCollection sourceIDs = base.BaseAlternativeIDs( alternativeType );

            // string.Equals is ordinal and case-sensitive, so the alternative type names must
            // match these exactly; any other type keeps the base behaviour.
            if ( !alternativeType.Equals( "HmiDataSetGeometry" ) &&
                !alternativeType.Equals( "HMIDataSetTopology" ))
                return sourceIDs;
            
            HmIDCollection targetIDs = ModelingElementToHmIDCollection( m_targetDomainDataSet.AlternativeManager( alternativeType ).BaseElements() );

            // Pairs are made by position up to the shorter list. For example, 3 source and 2
            // target base alternatives map the first two, and the third is left unmapped.
            for ( int i = 0; i < Math.Min( sourceIDs.Count, targetIDs.Count ); i++ )
            {
                m_importer.SetAssignedIDForSourceID( sourceIDs[i], targetIDs[i] );
            }

            // Returning an empty list means no base alternative of these two types is imported;
            // references to them resolve through the mapping set above.
            return new HmIDCollection();
        }


        public string GetLabel( int elementID )
        {
            // Looks the label up in this source's own data set, not in the target.
            return ((IDomainDataSetSearch)DomainDataSet).GetLabel( elementID );
        }

        public override void Open(string fileName)
        {
            // make a copy of the file first since the WSApp Domain Manager tends to lock the source file    
            string tmpFile = Path.GetTempFileName();
            // Path.GetTempFileName creates an empty file, which is why the copy must overwrite it.
            m_submodelFileName = tmpFile;
            File.Copy( fileName, tmpFile, true );

            base.Open(m_submodelFileName);
        }

        #endregion


        #region Processor Event Handlers

        public override void OnScenarioAlternativeReferenceChanged(int sourceScenarioID, IScenario scenario, IAlternativeType altType)
        {
            // Only apply this trigger if the modeling element was created
            // as the result of a source from this data source
            if (!IsSourceElementIDMatched(sourceScenarioID))
            {
                return;
            }

            string[] args = { altType.Label };

            // The warning is attached to the target scenario and carries the alternative type's
            // label as its argument.
            m_importer.AddWarningUserNotification(scenario.Id,
                "hdd.info.ScenarioAlternativeReferenceChanged",
                args,
                "importer.info.Scenarios");
        }

        #endregion
    }
}
