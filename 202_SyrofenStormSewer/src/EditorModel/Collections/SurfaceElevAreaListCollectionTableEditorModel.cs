/*
 * Edits a surface depth-area list as two columns, depth and area, with a graph and a custom sort.
 * The same formatters, Length3dp for depth and Area1dp for area, are used in both the table and
 * the graph. Sorting goes through two overrides: GetFieldToSort names depth as the key, and
 * ApplySort writes the rows back in the order it is given.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;

using Syrofen.Domain;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class SurfaceElevAreaListCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
    {
        public SurfaceElevAreaListCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
		{
		}

        /// <summary>
        /// Turns sorting on, which brings GetFieldToSort and ApplySort into use.
        /// </summary>
        public override bool SupportsSorting
        {
            get
            {
                return true;
            }
        }

        #region overrides
        /// <summary>
        /// Clearing first keeps a repeated initialisation from adding the same two definitions
        /// twice.
        /// </summary>
        protected override void InitializeFieldDefinitions()
		{
			FieldDefinitions.Clear();
			AddNewDomainFieldDefinition("SurfaceDepthAreaList_Depth", FieldDefinitionType.UnitizedDomainFieldDefinition
                , NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length3dp)]);
			AddNewDomainFieldDefinition("SurfaceDepthAreaList_Area", FieldDefinitionType.UnitizedDomainFieldDefinition
                , NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Area1dp)]);
		}

		/// <summary>
		/// Cleared for the same reason. Each column is 20 wide and looks up a definition made
		/// above.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Clear();
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SurfaceDepthAreaList_Depth"), 20));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SurfaceDepthAreaList_Area"), 20));
		}

		/// <summary>
		/// Depth goes on the left axis and area on the bottom axis. Each definition gets a separate
		/// graph model.
		/// </summary>
		protected override IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			IGraphFieldDefinition[] fdarray = new IGraphFieldDefinition[2];
			IGraphFieldDefinition fd = null;
			
			fd = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel()
			                                      , CollectionFieldListManager.Field("SurfaceDepthAreaList_Depth") as IUnitizedField
			                                      , NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length3dp)]);

			fdarray[0] = fd;
			fd = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel()
			                                      , CollectionFieldListManager.Field("SurfaceDepthAreaList_Area") as IUnitizedField
			                                      , NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Area1dp)]);
			                                      
			fdarray[1] = fd;
			return fdarray;
		}

       /// <summary>
       /// Both values of every row are read in ahmidcollection order before Clear, because clearing
       /// first would lose them. Rows are then re-added, and each one is written by index i, which
       /// assumes new rows are addressed from 0 after Clear. Example: with the order [1, 0], row 0
       /// receives the old row 1's depth and area.
       /// </summary>
       protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, Syrofen.Support.Support.HmIDCollection ahmidcollection)
        {
            IList listDepth = new ArrayList(ahmidcollection.Count);
		   	IList listArea = new ArrayList(ahmidcollection.Count);
		   	IEditField fielddepth = acollectionmanager.Field("SurfaceDepthAreaList_Depth") as IEditField;
		   	IEditField fieldarea = acollectionmanager.Field("SurfaceDepthAreaList_Area") as IEditField;
		   
		   	for (int i=0;i<ahmidcollection.Count;i++)
		   	{
		   		listDepth.Add(fielddepth.GetValue(ahmidcollection[i]));
		   		listArea.Add(fieldarea.GetValue(ahmidcollection[i]));
		   	}

			acollectionmanager.Clear();
			// Add creates row i before SetValue writes to it. The row count matches
			// ahmidcollection.
			for (int i=0;i<ahmidcollection.Count;i++)
			{
				acollectionmanager.Add();
				fielddepth.SetValue(i, listDepth[i]);
				fieldarea.SetValue(i, listArea[i]);
			}
		   
			return acollectionmanager;
		}
		
        /// <summary>
        /// Rows are ordered by the depth field.
        /// </summary>
        protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
        {
            return acollectionmanager.Field("SurfaceDepthAreaList_Depth");
        }
		#endregion
    }
}
