/*
 * Presents DXF layer settings as an editable grid with one row per element held by the DXF layer
 * info manager. The columns are prefix, an optional include-size flag, suffix and a read-only
 * preview. Rows can't be added or removed, only edited, and each row label is the translated
 * standard name of that row's element type. An edit to prefix, include-size or suffix makes the
 * manager rebuild the preview for the current row, which is then reported as reset, with a flag
 * that stops re-entry. The include-size column appears only for Point layers, and in water mode it
 * is locked on curb rows.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Support;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Adapting;
using Syrofen.Drawing.Control.Support.DXF;
using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Drawing.Control.EditorModel.Support.DXF
{
      public class DXFLayerInfoTableEditorModel : SelectableDisconnectedObjectEditorModelBase
      {
            #region fields

            /// <summary>
            /// Set while an edit is being propagated, so a ValueSet raised again from inside
            /// UpdatePreview or the change notification doesn't start a second refresh.
            /// </summary>
            private bool m_boolIsRefreshing;
            /// <summary>
            /// Fixed at construction; when true, HandleSizeReadOnly locks the include-size cell on
            /// curb rows.
            /// </summary>
            private bool m_isWater;

            #endregion

            #region Constructors & Finalizers

            /// <summary>
            /// Defaults to non-water mode, in which HandleSizeReadOnly never locks a row.
            /// </summary>
            public DXFLayerInfoTableEditorModel(string astringName, IObjectListManager amanager, NumericPresentationManager anpm)
            : this(astringName, amanager, anpm, false)
            { }

            public DXFLayerInfoTableEditorModel(string astringName,IObjectListManager amanager, NumericPresentationManager anpm, bool isWater)
                  : base(astringName, amanager, anpm)
            {
                // The rows are given by the manager, so only field values may change.
                AllowNew = false;
                AllowEdit = true;
                AllowRemove = false;
                m_isWater = isWater;
            }

            #endregion

            #region Properties

            public override string GetRowLabelAt(int aindex)
            {
                // The grid index is mapped to an element id and then to its layer info, whose
                // ElementTypeID picks the standard type name that is looked up in the current text
                // resources.
                IDXFLayerInfo info = (IDXFLayerInfo)ElementAt(ElementIdAt(aindex));
                return TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(info.ElementTypeID)];
            }

            public override bool SupportsColumnLabelEditing
            {
                get { return false; }
            }

            public override bool SupportsColumnReordering
            {
                get { return false; }
            }

            public override bool SupportsColumnWidthResizing
            {
                get { return true; }
            }

            public override bool SupportsRowHeightResizing
            {
                get { return false; }
            }

            public override bool SupportsRowReordering
            {
                get { return false; }
            }

            public override bool SupportsSorting
            {
                get { return true; }
            }

            public int RowHeaderColumnWidthInCharacters
            {
                get { return 30; }
            }

            #endregion

            #region Methods

            /// <summary>
            /// Each field is fetched from the manager by name. The three editable ones share
            /// DXFLayerAttribute_ValueSet, so any edit refreshes the preview. Preview is marked
            /// read-only.
            /// </summary>
            protected override void InitializeFieldDefinitions()
            {
                  IField field = null;
                  field = DXFLayerInfoManager.Field("Prefix");
                  // The lines after each Add reach the new definition as the last entry in
                  // FieldDefinitions, so each must follow its own Add directly.
                  FieldDefinitions.Add(new FieldDefinition(this, field, field.Name));
                  ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(DXFLayerAttribute_ValueSet);

                  // IncludeSize also gets a per-row read-only check through HandleSizeReadOnly.
                  field = DXFLayerInfoManager.Field("IncludeSize");
                  FieldDefinitions.Add(new FieldDefinition(this, field, field.Name));
                  ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandleSizeReadOnly);
                  ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(DXFLayerAttribute_ValueSet);

                  field = DXFLayerInfoManager.Field("Suffix");
                  FieldDefinitions.Add(new FieldDefinition(this, field, field.Name));
                  ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(DXFLayerAttribute_ValueSet);
                  field = DXFLayerInfoManager.Field("Preview");
                  FieldDefinitions.Add(new FieldDefinition(this, field, field.Name));
                  ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            }

            protected override void InitializeColumnDefinitions()
            {
               // The manager's Id is read as a shape type. Only Point layers get the include-size
               // column, so any other layer shows three columns of width 15.
               DomainElementShapeType shapeType = (DomainElementShapeType)DXFLayerInfoManager.Id;

               // Columns are found by the names given in InitializeFieldDefinitions, so the two
               // sets of names must match.
               ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Prefix"), 15));
               if (shapeType == DomainElementShapeType.Point)
               {
                  ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IncludeSize"), 15));
               }
               ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Suffix"), 15));
               ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Preview"), 15));
            }

            protected override string[] ElementProperties
            {
                  get { return new string[] { }; }
            }

            #endregion

            #region Private Properties

            /// <summary>
            /// The as-cast yields null for any other manager type, and the methods here use the
            /// result directly, so this model expects a DXFLayerInfoManager.
            /// </summary>
            private DXFLayerInfoManager DXFLayerInfoManager
            {
                  get { return ElementManager as DXFLayerInfoManager; }
            }

            private bool IsRefreshing
            {
               get { return m_boolIsRefreshing; }
               set { m_boolIsRefreshing = value; }
            }
            /// <summary>
            /// The manager rebuilds the preview at Position, the current row. An ItemsReset naming
            /// only that index then tells views to redraw it. The flag is cleared in finally, so an
            /// exception from UpdatePreview doesn't leave every later edit ignored.
            /// </summary>
            private void DXFLayerAttribute_ValueSet(object sender, EventArgs e)
            {
                  if (!IsRefreshing)
                  {
                        IsRefreshing = true;
                        try
                        {
                              DXFLayerInfoManager.UpdatePreview(Position);
                              OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList(new int[] { Position })));
                        }
                        finally
                        {
                              IsRefreshing = false;
                        }
                  }
            }

            /// <summary>
            /// Disable the include size field for Water when appropriate
            /// </summary>
            private bool HandleSizeReadOnly(IFieldDefinition fd, int id)
            {
               // Outside water mode every row stays editable. In water mode only rows whose
               // element type is Curb return true, which makes the cell read-only. The id argument
               // is a row index and is converted just as in GetRowLabelAt.
               if (m_isWater)
               {
                  IDXFLayerInfo layerInfo = (IDXFLayerInfo)ElementAt(ElementIdAt(id));
                  // Curb has jagged lines, does not include a size
                  if (layerInfo.ElementTypeID == (int)WaterDomainElementTypeID.Curb)
                  {
                     return true;
                  }
               }

               return false;
            }
            #endregion
      }
}
