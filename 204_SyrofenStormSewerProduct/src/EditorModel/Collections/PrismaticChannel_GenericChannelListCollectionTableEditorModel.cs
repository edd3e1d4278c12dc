/*
 * Edits a station, elevation and Manning's n table for a generic channel, alongside a graph of its
 * points. InitializeFieldDefinitions adds three unitized definitions through the base helper, and
 * InitializeColumnDefinitions lays them out as width-10 columns under the same names.
 * GraphFieldDefinitions returns one left-axis and one bottom-axis definition, both bound to the
 * elevation field. ApplySort rebuilds the rows in the order of a given ID list, copying all three
 * values before clearing, and GetFieldToSort names station as the key.
 */
namespace Syrofen.StormSewerProduct.EditorModel.Collections
{
   #region Using Directives

#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;





using Syrofen.Framework.Windows.Forms;

using Syrofen.Framework.Manager;
#endregion
   #endregion
   public class PrismaticChannel_GenericChannelListCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
   {
      #region Constructors  
      public PrismaticChannel_GenericChannelListCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
         :base(aicflm, stringName, anpm, arguments)
      {     

      }
      #endregion

      #region Properties 
      /// <summary>
      /// Grid sorting is off; AllowNew, AllowEdit and AllowRemove are left to the base class.
      /// </summary>
      public override bool SupportsSorting
      {
         get
         {
            return false;
         }
      }

      #endregion  Properties  

      #region Methods  
      protected override void InitializeFieldDefinitions()
      {
         // Station and elevation both use the Elevation formatter, and Manning's n uses Roughness.
         AddNewDomainFieldDefinition("IrregularChannelCollection_Station", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)]);
         AddNewDomainFieldDefinition("IrregularChannelCollection_Elevation", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)]);
         AddNewDomainFieldDefinition("IrregularChannelCollection_ManningsN", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness)]);

      }

      protected override void InitializeColumnDefinitions()
      {
         // The names must match the definitions above; each column is 10 wide.
         ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed("IrregularChannelCollection_Station"), 10));
         ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed("IrregularChannelCollection_Elevation"), 10));
         ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed("IrregularChannelCollection_ManningsN"), 10));
      }

      protected override IGraphFieldDefinition[] GraphFieldDefinitions()
      {
         // Slot 0 takes the left axis and slot 1 the bottom axis.
         IGraphFieldDefinition[] igraphFieldDefinitions = new IGraphFieldDefinition[2];

         // set up the default vertical graph axis
         IGraphFieldDefinition xaxisdefinition = null;
         // Despite its name, xaxisdefinition is the left, vertical axis.
         xaxisdefinition = new UnitizedGraphFieldDefinition(
                                AxisType.LeftAxis,
                                NewGenericCollectionGraphModel(),
                                (IUnitizedField) CollectionFieldListManager.Field("IrregularChannelCollection_Elevation"),
                                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)]);

         igraphFieldDefinitions[0] = xaxisdefinition;

         // set up the default horizontal graph axis
         IGraphFieldDefinition yaxisdefintion = null;
         // yaxisdefintion is the bottom, horizontal axis, and it is bound to the same elevation
         // field and formatter as the left axis.
         yaxisdefintion = new UnitizedGraphFieldDefinition(
                                AxisType.BottomAxis,
                                NewGenericCollectionGraphModel(),
                                (IUnitizedField) CollectionFieldListManager.Field("IrregularChannelCollection_Elevation"),
                                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)]);

         igraphFieldDefinitions[1] = yaxisdefintion;

         return igraphFieldDefinitions;
      }

      /// <summary>
      /// Values are kept as objects in ArrayLists, so they are written back uncast and nulls pass
      /// through unchanged. All reads happen before Clear; then row i is appended and receives the
      /// i-th ID's values. For example, IDs [4, 2] with stations 30 and 10 give row 0 = 30 and row
      /// 1 = 10.
      /// </summary>
      protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager,HmIDCollection ahmidcollection)
      {
         IList stations = new ArrayList(ahmidcollection.Count);
         IList elevations = new ArrayList(ahmidcollection.Count);
         IList manningsns = new ArrayList(ahmidcollection.Count);

         IEditField stationSupportField = (IEditField) acollectionmanager.Field("IrregularChannelCollection_Station");
         IEditField elevationSupportField = (IEditField) acollectionmanager.Field("IrregularChannelCollection_Elevation");
         IEditField manningsnSupportField = (IEditField) acollectionmanager.Field("IrregularChannelCollection_ManningsN");

         for (int i = 0; i < ahmidcollection.Count; i++)
         {
            stations.Add(stationSupportField.GetValue(ahmidcollection[i]));
            elevations.Add(elevationSupportField.GetValue(ahmidcollection[i]));
            manningsns.Add(manningsnSupportField.GetValue(ahmidcollection[i]));
         }

         acollectionmanager.Clear();

         for (int i = 0; i < ahmidcollection.Count; i++)
         {
            // Add creates row i before its three values are set by index.
            acollectionmanager.Add();
            stationSupportField.SetValue(i, stations[i]);
            elevationSupportField.SetValue(i, elevations[i]);
            manningsnSupportField.SetValue(i, manningsns[i]);
         }

         return acollectionmanager;
      }

      protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
      {
         // Station is the key the base sort orders by before ApplySort rewrites the rows.
         return acollectionmanager.Field("IrregularChannelCollection_Station");
      }
      #endregion  Methods  
   }
}
