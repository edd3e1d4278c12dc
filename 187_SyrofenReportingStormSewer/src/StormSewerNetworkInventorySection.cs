/*
 * Builds the network inventory section. For every domain element type, in the order the library
 * returns them, it adds a total count row and then, for some element types, a breakdown by one
 * enumerated field. AddSubElementCount picks the breakdown by type ID and skips types with no
 * elements. Each breakdown builds a choice list from the field definition to turn enumerated
 * values into labels and calls GetActiveElementIDs. It then alternates GetDomainSubcount and
 * AddSectionItem over a fixed list of values. Catch basins also get one row per catalog inlet, but
 * only when the active product filter admits their inlet type field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Reporting.StormSewer
{
    public class StormSewerNetworkInventorySection : NetworkInventorySectionBase 
    {   
        /// <summary>
        /// Support element type ID under which the catalog inlet's InletType and Label fields are
        /// looked up. Only the catch basin breakdown uses it.
        /// </summary>
        private const int CatalogInletSupportElementTypeID = 103;

        public StormSewerNetworkInventorySection( IDomainProject domainProject, int scenarioID, SectionType sectionType )
            : base( domainProject, scenarioID, sectionType ) 
        { }

        /// <summary>
        /// A type's total and its breakdown are added back to back, so breakdown rows sit directly
        /// beneath that type's total.
        /// </summary>
        protected override void InitializeSectionItemsImpl() 
        {
            foreach( IDomainElementType domainElementType in Syrofen.Domain.DomainElementTypeLibrary.GetOrderedDomainElementTypes( DomainProject.DomainDataSet ) )
            {
                AddElementCount( domainElementType.Id );
                AddSubElementCount( domainElementType );
            }
        }



        /// <summary>
        /// Types outside the switch get only the total row added by the caller. Pumps and pump
        /// stations share one helper, which receives the actual type ID so that each is counted
        /// against its own manager.
        /// </summary>
        private void AddSubElementCount( IDomainElementType domainElementType )
        {
            // An empty type gets no sub-rows at all, not even rows with a count of zero.
            if( DomainProject.DomainDataSet.DomainElementManager( domainElementType.Id ).Count == 0 )
            {
                return;
            }

            switch( domainElementType.Id )
            {
                case (int)DomainElementType.ConduitElementManager:
                    AddSubConduitTypeCounts();
                    break;
                case (int)DomainElementType.CatchBasinElementManager :
                    AddSubCatchbasinTypeCounts();
                    break;
                case (int)DomainElementType.WetWellElementManager:
                    AddSubWetWellTypeCounts();
                    break;
                case (int)DomainElementType.PumpElementManager:
                case (int)DomainElementType.PumpStationElementManager:
                    AddSubPumpFields( domainElementType.Id );
                    break;
            }
        }


        #region Add Sub Element Counts by Element Type
        /// <summary>
        /// Counts conduits by ConduitShape for nine fixed enumerated values, in the order written
        /// below. Values not in this list are never reported, and every listed value gets a row
        /// even when its count is zero.
        /// </summary>
        private void AddSubConduitTypeCounts()
        {
            int domainElementTypeID = (int)DomainElementType.ConduitElementManager;

            // Conduit
            if( DomainProject.DomainDataSet.DomainElementManager( domainElementTypeID ).Count == 0 )
            {
                return;
            }

            string conduitFieldName = "ConduitShape";
            string fieldType = "Physical";

            // Labels come from the field's own choice list, so row text follows the field
            // definition, while the values counted are the literals below.
            IList conduitShapeChoiceList = ChoiceFieldDefinitionFactory.NewFactoryChoiceList( 
                (IEnumeratedField)DomainProject.DomainDataSet.FieldManager.DomainElementField( conduitFieldName, fieldType, "Conduit" ), true );

            GetActiveElementIDs( (int)DomainElementType.ConduitElementManager ) ;

            int fieldValue = 11;
        
            fieldValue = 2;
            int enumeratedFieldSummaryCount = GetDomainSubcount( domainElementTypeID, conduitFieldName, fieldType, fieldValue );

            // A single leading dash marks the row as a sub-item of the conduit total. The same
            // pair of calls repeats for each value below.
            AddSectionItem( "-" + GetSubelementLabel( conduitShapeChoiceList, fieldValue ), enumeratedFieldSummaryCount.ToString() );

             fieldValue = 3;
            enumeratedFieldSummaryCount = GetDomainSubcount( domainElementTypeID, conduitFieldName, fieldType, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( conduitShapeChoiceList, fieldValue ), enumeratedFieldSummaryCount.ToString() );

             fieldValue = 5;
            enumeratedFieldSummaryCount = GetDomainSubcount( domainElementTypeID, conduitFieldName, fieldType, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( conduitShapeChoiceList, fieldValue ), enumeratedFieldSummaryCount.ToString() );

             fieldValue = 11;
            enumeratedFieldSummaryCount = GetDomainSubcount( domainElementTypeID, conduitFieldName, fieldType, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( conduitShapeChoiceList, fieldValue ), enumeratedFieldSummaryCount.ToString() );

             fieldValue = 0;
            enumeratedFieldSummaryCount = GetDomainSubcount( domainElementTypeID, conduitFieldName, fieldType, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( conduitShapeChoiceList, fieldValue ), enumeratedFieldSummaryCount.ToString() );

             fieldValue = 1;
            enumeratedFieldSummaryCount = GetDomainSubcount( domainElementTypeID, conduitFieldName, fieldType, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( conduitShapeChoiceList, fieldValue ), enumeratedFieldSummaryCount.ToString() );

             fieldValue = 20;
            enumeratedFieldSummaryCount = GetDomainSubcount( domainElementTypeID, conduitFieldName, fieldType, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( conduitShapeChoiceList, fieldValue ), enumeratedFieldSummaryCount.ToString() );

            fieldValue = 21;
            enumeratedFieldSummaryCount = GetDomainSubcount( domainElementTypeID, conduitFieldName, fieldType, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( conduitShapeChoiceList, fieldValue ), enumeratedFieldSummaryCount.ToString() );

            fieldValue = 10;
            enumeratedFieldSummaryCount = GetDomainSubcount( domainElementTypeID, conduitFieldName, fieldType, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( conduitShapeChoiceList, fieldValue ), enumeratedFieldSummaryCount.ToString() );
        }

        /// <summary>
        /// Counts catch basins by four InletType values, 0 to 3. It then adds one row per distinct
        /// catalog inlet ID found in the scenario's physical alternative.
        /// </summary>
        private void AddSubCatchbasinTypeCounts()
        {
            int domainElementTypeID = (int)DomainElementType.CatchBasinElementManager;

            if( DomainProject.DomainDataSet.DomainElementManager( domainElementTypeID ).Count == 0 )
            {
                return;
            }

            string inletTypeFieldName = "InletType";
            string fieldType = "Physical";

            IField inletTypeField = DomainProject.DomainDataSet.FieldManager.DomainElementField( 
                inletTypeFieldName, fieldType, "CatchBasin" );

            // If the active product's filter is not in the field's product filter list, the whole
            // breakdown is skipped, including the catalog inlet rows.
            if( !IsFieldSupportedByCurrentProduct( inletTypeField ) )
            {
                return;
            }

            IList inletTypeChoiceList = ChoiceFieldDefinitionFactory.NewFactoryChoiceList( 
                (IEnumeratedField)inletTypeField, true );

            GetActiveElementIDs( domainElementTypeID) ;

            int fieldValue = 0;
            
            fieldValue = 0;
            int enumeratedFieldSummaryCount = GetDomainSubcount( domainElementTypeID, inletTypeFieldName, fieldType, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( inletTypeChoiceList, fieldValue ), enumeratedFieldSummaryCount.ToString() );

            fieldValue = 1;
            enumeratedFieldSummaryCount = GetDomainSubcount( domainElementTypeID, inletTypeFieldName, fieldType, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( inletTypeChoiceList, fieldValue ), enumeratedFieldSummaryCount.ToString() );

            fieldValue = 2;
            enumeratedFieldSummaryCount = GetDomainSubcount( domainElementTypeID, inletTypeFieldName, fieldType, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( inletTypeChoiceList, fieldValue ), enumeratedFieldSummaryCount.ToString() );

            fieldValue = 3;
            enumeratedFieldSummaryCount = GetDomainSubcount( domainElementTypeID, inletTypeFieldName, fieldType, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( inletTypeChoiceList, fieldValue ), enumeratedFieldSummaryCount.ToString() );

            // Now get the Catalog Inlet information
            IField catalogInletNameField = DomainProject.DomainDataSet.FieldManager.SupportElementField( 
                "InletType", CatalogInletSupportElementTypeID );

            // The catalog inlet's InletType is an enumerated support-element field. This list
            // turns its value into the type name shown in brackets.
            IList catalogInletChoiceList = ChoiceFieldDefinitionFactory.NewFactoryChoiceList( 
                (IEnumeratedField)catalogInletNameField, true) ;

            IScenario scenario = DomainProject.DomainDataSet.ScenarioManager.Element( ScenarioID ) as IScenario;

            // Distinct inlet IDs come from the physical alternative this scenario selects, so a
            // scenario with a different physical alternative can list different inlets.
            int physicalAlternativeID = scenario.AlternativeID( "Physical" ) ;

            IDomainField inletTypeIDAlternativeField = (IDomainField)DomainProject.DomainDataSet.FieldManager.AlternativeField(
                "CatalogInletType_InletID", "Physical", "CatchBasin", 
                physicalAlternativeID);

            // The cast expects GetUniqueValues to return an int array. Each entry becomes one row,
            // and an empty array adds no catalog rows.
            int[] uniqueIDs = (int[])inletTypeIDAlternativeField.GetUniqueValues() ;
            IField labelField = DomainProject.DomainDataSet.FieldManager.ModelingElementField(
                "Label", ModelingElementType.SupportElement, CatalogInletSupportElementTypeID );

            for( int i = 0; i < uniqueIDs.Length; i++ )
            {
                // Number of catch basins whose CatalogInletType_InletID equals this ID.
                enumeratedFieldSummaryCount = GetDomainSubcount( domainElementTypeID, 
                    "CatalogInletType_InletID", "Physical", uniqueIDs[ i ] );

                string inletName = TextManager.Current[ "notApplicable" ];
                // disregard is true only when the ID is positive and names an existing element,
                // and only then is the inlet label read. IDs of zero or below, and IDs not found,
                // keep the not-applicable text.
                bool disregard = uniqueIDs[ i ] > 0 
                    && DomainProject.DomainDataSet.Exists( uniqueIDs[ i ] );

                if( disregard)
                {
                    inletName = (string)labelField.GetValue( uniqueIDs[ i ] );
                }

                // -1 means no catalog type. The same existence test is repeated to decide whether
                // to read the type value from the support element.
                fieldValue = -1;
                disregard = uniqueIDs[ i ] > 0 
                    && DomainProject.DomainDataSet.Exists( uniqueIDs[ i ] );

                if( disregard )
                {
                    fieldValue = (int)catalogInletNameField.GetValue( uniqueIDs[ i ] );
                }

                string catalogInletName = TextManager.Current[ "notApplicable" ];

                // Example: ID 0 leaves fieldValue at -1, so the row shows the not-applicable text
                // twice with no brackets. A found inlet whose type value is 2 shows its label
                // followed by the label for 2 in brackets.
                if( fieldValue > -1 )
                {
                    catalogInletName = " (" + GetSubelementLabel( catalogInletChoiceList, fieldValue ) + ")";
                }

                // Two dashes nest these rows one level below the InletType rows.
                AddSectionItem( "--" + inletName + catalogInletName, enumeratedFieldSummaryCount.ToString() );

            }
        }

        /// <summary>
        /// Breaks wet wells down by TankSection, for values 0, 1 and 2 only.
        /// </summary>
        private void AddSubWetWellTypeCounts()
        {
            int domainElementTypeID = (int)DomainElementType.WetWellElementManager;

            if( DomainProject.DomainDataSet.DomainElementManager( domainElementTypeID ).Count == 0 )
            {
                return;
            }

            GetActiveElementIDs( domainElementTypeID) ;

            string mainFieldName = "WetWell";
            string emcFieldName = "TankSection";
            string fieldType = "Physical";

            int fieldValue = -1;

            IList tankTypeChoiceList = ChoiceFieldDefinitionFactory.NewFactoryChoiceList( 
                (IEnumeratedField)DomainProject.DomainDataSet.FieldManager.DomainElementField( emcFieldName, fieldType, mainFieldName ), true );

            fieldValue = 0;
            int enumeratedFieldSummaryCount = GetDomainSubcount( domainElementTypeID, emcFieldName, fieldType, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( tankTypeChoiceList, fieldValue ), enumeratedFieldSummaryCount.ToString() );

            fieldValue = 1;
            enumeratedFieldSummaryCount = GetDomainSubcount( domainElementTypeID, emcFieldName, fieldType, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( tankTypeChoiceList, fieldValue ), enumeratedFieldSummaryCount.ToString() );

            fieldValue = 2;
            enumeratedFieldSummaryCount = GetDomainSubcount( domainElementTypeID, emcFieldName, fieldType, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( tankTypeChoiceList, fieldValue ), enumeratedFieldSummaryCount.ToString() );
        }

        /// <summary>
        /// PumpDefinitionType is read from the derived results of the named engine rather than from
        /// a physical field. That is why each count uses the GetDomainSubcount overload that also
        /// takes an engine name. Eight values are listed, in the fixed order 2, 3, 4, 1, 5, 0, 7,
        /// 6.
        /// </summary>
        private void AddSubPumpFields( int domainElementTypeID )
        {
            if( DomainProject.DomainDataSet.DomainElementManager( domainElementTypeID ).Count == 0 )
            {
                return;
            }

            string pumpFieldName = "PumpDefinitionType";
            string pumpFieldType = "DerivedPumpResults";
            string engineName = "GravityDerivedEngine";

            int fieldValue = -2;

            IList pumpFieldChoiceList = ChoiceFieldDefinitionFactory.NewFactoryChoiceList( 
                (IEnumeratedField)DomainProject.DomainDataSet.FieldManager.ResultField( pumpFieldName, engineName, pumpFieldType), true );

            GetActiveElementIDs( (int)DomainElementType.PumpElementManager) ;

            fieldValue = 2;
            int refElementSummaryCount = GetDomainSubcount( domainElementTypeID, pumpFieldName, pumpFieldType, engineName, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( pumpFieldChoiceList, fieldValue ), refElementSummaryCount.ToString() );

            fieldValue = 3;
            refElementSummaryCount = GetDomainSubcount( domainElementTypeID, pumpFieldName, pumpFieldType, engineName, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( pumpFieldChoiceList, fieldValue ), refElementSummaryCount.ToString() );

            fieldValue = 4;
            refElementSummaryCount = GetDomainSubcount( domainElementTypeID, pumpFieldName, pumpFieldType, engineName, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( pumpFieldChoiceList, fieldValue ), refElementSummaryCount.ToString() );

            fieldValue = 1;
            refElementSummaryCount = GetDomainSubcount( domainElementTypeID, pumpFieldName, pumpFieldType, engineName, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( pumpFieldChoiceList, fieldValue ), refElementSummaryCount.ToString() );

            fieldValue = 5;
            refElementSummaryCount = GetDomainSubcount( domainElementTypeID, pumpFieldName, pumpFieldType, engineName, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( pumpFieldChoiceList, fieldValue ), refElementSummaryCount.ToString() );

            fieldValue = 0;
            refElementSummaryCount = GetDomainSubcount( domainElementTypeID, pumpFieldName, pumpFieldType, engineName, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( pumpFieldChoiceList, fieldValue ), refElementSummaryCount.ToString() );

            fieldValue = 7;
            refElementSummaryCount = GetDomainSubcount( domainElementTypeID, pumpFieldName, pumpFieldType, engineName, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( pumpFieldChoiceList, fieldValue ), refElementSummaryCount.ToString() );

            fieldValue = 6;
            refElementSummaryCount = GetDomainSubcount( domainElementTypeID, pumpFieldName, pumpFieldType, engineName, fieldValue );

            AddSectionItem( "-" + GetSubelementLabel( pumpFieldChoiceList, fieldValue ), refElementSummaryCount.ToString() );
        }

        /// <summary>
        /// Returns true when the active product filter string appears in the field type's product
        /// filter list; an empty list gives false. The cast to IDomainField throws if the field is
        /// some other IField implementation.
        /// </summary>
        bool IsFieldSupportedByCurrentProduct( IField inletTypeField )
        {
            IList<string> fieldFilterList = ((IDomainField)inletTypeField).FieldType.GetFilteringByProduct();
            string filter = DomainProject.DomainDataSet.DomainDataSetType().ActiveProductFilter;

            return fieldFilterList.IndexOf( filter ) >= 0;
        }
        #endregion
    }
}
