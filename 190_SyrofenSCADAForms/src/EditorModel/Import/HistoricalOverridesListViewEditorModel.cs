using System.Collections.Generic;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.SCADA.Domain.Application.Import;
using Syrofen.SCADA.Forms.Manager.Import;

namespace Syrofen.SCADA.Forms.EditorModel.Import
{
    /// <summary>
    /// Matching editor for historical override element imports list manager
    /// </summary>
    public class HistoricalOverridesListViewEditorModel : SelectableDisconnectedObjectEditorModelBase, IListViewEditorModel
   {
		#region Constructors

      /// <summary>
      /// Initializes a new instance of the HistoricalOverridesListViewEditorModel class.
      /// </summary>
      /// <param name="manager">The manager</param>
      /// <param name="npm">The NumericPresentationManager</param>
      public HistoricalOverridesListViewEditorModel(IObjectListManager manager, NumericPresentationManager npm)
         : base("HistoricalOverridesListViewEditorModel", manager, npm)
      {
         // Columns are set up before the Allow flags; InitializeColumnDefinitions adds a column
         // only if a field definition already exists.
         InitializeColumnDefinitions();
         // AllowNew is overridden below to always return false, whatever is assigned here.
         AllowNew = false;
         AllowEdit = false;
         AllowRemove = false;
      }

      #endregion

		#region Public Methods

       /// <summary>
       /// Adds new historical override elements to this editor model.
       /// </summary>
       /// <param name="overrideElements">The new list of historical overrides.</param>
       public void AddOverrideElements(List<HistoricalOverrideElementInfo> overrideElements)
       {
          // Elements are added to the manager, and the model position is then moved onto the first
          // row only when nothing was selected before.
          HistoricalOverridesElementManager.AddOverrideElements(overrideElements);
          // Position below zero means no row is selected; it moves to 0 only when the manager has
          // at least one element.
          if (this.Position < 0 && HistoricalOverridesElementManager.Count > 0)
             this.Position = 0;
       }


       /// <summary>
       /// Updates the override element.
       /// </summary>
       /// <param name="overrideElement">The updated override element.</param>
       public void UpdateOverrideElement(HistoricalOverrideElementInfo overrideElement)
       {
          // A null argument is ignored without error.
          if (overrideElement != null)
          {
             foreach (HistoricalOverrideElementInfo element in HistoricalOverridesElementManager.Elements())
             {
                // The match is by ScadaElementID, and only the first element with that ID is
                // updated; any later duplicates stay unchanged.
                if (element.ScadaElementID == overrideElement.ScadaElementID)
                {
                   element.UpdateValues(overrideElement);
                   break;
                }
             }
          }
       }

       /// <summary>
       /// Gets a collections of SCADA element IDs to import.
       /// </summary>
       /// <returns>The SCADA element IDs to import.</returns>
       public HmIDCollection GetScadaElementsToImport()
       {
          // The capacity is the full row count, so it is an upper bound on the number of checked
          // IDs.
          HmIDCollection scadaElementsToImport = new HmIDCollection(Count);

          for (int position = 0; position < Count; position++)
          {
             HistoricalOverrideElementInfo element = (HistoricalOverrideElementInfo)ElementAt(position);

             // Only checked rows are returned, in list order; if none are checked the collection
             // is empty, not null.
             if (element.IsChecked)
                scadaElementsToImport.Add(element.ScadaElementID);
          }

          return scadaElementsToImport;
       }
       #endregion

      #region IListViewEditorModel Members

      /// <summary>
      /// Gets whether to show check-boxes for this view.
      /// </summary>
      public bool SupportsCheckBoxes
      {
         get { return true; }
      }

      /// <summary>
      /// Gets the checked state at the position
      /// </summary>
      /// <param name="aposition">The position to retrieve</param>
      /// <returns>Whether the list element at the position is checked</returns>
      public bool GetCheckedAt(int aposition)
      {
         // A negative position means no row, so it reads as unchecked; a position past the end is
         // not guarded here.
         if (aposition >= 0)
            return HistoricalOverridesElementManager.ElementAt(aposition).IsChecked;
         return false;
      }

      /// <summary>
      /// Specifies whether questionable signal values are used for this location.
      /// </summary>
      /// <param name="aposition">The position to retrieve</param>
      /// <returns>Whether questionable signal values are used for this location.</returns>
      public bool GetUseQuestionableValuesAt(int aposition)
      {
         if (aposition >= 0)
            return HistoricalOverridesElementManager.ElementAt(aposition).UseQuestionableSignalValues;

         return false;
      }
      /// <summary>
      /// Gets index of the icon to represent this position in the ListView
      /// </summary>
      /// <param name="aposition">The position in the list</param>
      /// <returns>The index of the icons to represent this position in the ListView</returns>
      public int GetIndexOfImageAt(int aposition)
      {
         // Every row uses icon index 0.
         return 0;
      }

      /// <summary>
      /// Sets the checked state of the position
      /// </summary>
      /// <param name="aposition">The position to set</param>
      /// <param name="aboolchecked">The check state</param>
      /// <returns>Whether the check state was set</returns>
      public bool SetCheckedAt(int aposition, bool aboolchecked)
      {
         // A negative position is ignored, yet the requested state is still returned, so the
         // return value does not show whether anything changed.
         if (aposition >= 0)
            HistoricalOverridesElementManager.ElementAt(aposition).IsChecked = aboolchecked;

         return aboolchecked;
      }

      /// <summary>
      /// Sets the field for specifying whether to use questionable signal values for this location.
      /// </summary>
      /// <param name="aposition">The position to be set</param>
      /// <param name="useQuestionableValues">The value specifying whether to use questionable signal values.</param>
      /// <returns>Whether the field was set</returns>
      public bool SetUseQuestionableValuesAt(int aposition, bool useQuestionableValues)
      {
         // As with SetCheckedAt, the requested value is returned even when a negative position
         // left the element unchanged.
         if (aposition >= 0)
            HistoricalOverridesElementManager.ElementAt(aposition).UseQuestionableSignalValues = useQuestionableValues;

         return useQuestionableValues;
      }

      /// <summary>
      /// Specifies whether or not the element at the specified index has its label editable in the user interface.  
      /// </summary>
      public bool SupportsRowLabelEditing
      {
         get { return false; }
      }

      /// <summary>
      /// Sets the row label at the position
      /// </summary>
      /// <param name="aposition">The position to set</param>
      /// <param name="alabel">The new label</param>
      /// <returns>Whether the row label has been set</returns>
      public bool SetRowLabelAt(int aposition, string alabel)
      {
         // This writes to a field named "Label", while InitializeFieldDefinitions only adds
         // "ScadaElementLabel"; the cast assumes the lookup result is an
         // IPositioningFieldDefinition.
         IPositioningFieldDefinition field = (IPositioningFieldDefinition) FieldDefinitionNamed("Label");
         field.SetValueAt(aposition, alabel);
         return true;
      }

      /// <summary>
      /// Gets the Scada element ID at the position
      /// </summary>
      /// <param name="aposition">The position to retrieve</param>
      /// <returns>The Scada element ID</returns>
      public int ScadaElementIdAt(int aposition)
      {
       if (aposition >= 0)
          return HistoricalOverridesElementManager.ElementAt(aposition).ScadaElementID;

       // -1 stands for no SCADA element when the position is negative.
       return -1;
      }
      #endregion

		#region Methods

      /// <summary>
      /// Gets the row label of the list element at the index.
      /// </summary>
      /// <param name="aindex">The index</param>
      /// <returns>The string representative of the list element at the index.</returns>
      public override string GetRowLabelAt(int aindex)
      {
         // The row label is read from the ScadaElementLabel field, the only field this model
         // defines.
         IPositioningFieldDefinition field = (IPositioningFieldDefinition)FieldDefinitionNamed("ScadaElementLabel");
         return (string)field.GetValueAt(aindex);
      }

      /// <summary>
      /// Defines the list of fields for this editor model.
      /// </summary>
      protected override void InitializeFieldDefinitions()
      {
         //ScadaElementLabel
         IField field=HistoricalOverridesElementManager.Field("ScadaElementLabel");
         // The field comes from the element manager, so the manager must be set before this method
         // runs.
         FieldDefinitions.Add(new FieldDefinition(this, field, field.Name));
      }

      /// <summary>
      /// Defines the list of columns for this editor model.
      /// </summary>
      protected override void InitializeColumnDefinitions()
      {
         ColumnDefinitions.Clear();
         // The label column is added only when the field exists, and its width is 30.
         if (FieldDefinitions.Count > 0)
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ScadaElementLabel"), 30));
      }

      /// <summary>
      /// Gets the default position in the list.
      /// </summary>
      /// <returns>The default position in the list</returns>
      protected override int DefaultPosition(IDisconnectedElementManager amanager)
      {
         // The parameter already has this type, so the as-cast only passes the value through; the
         // null check guards against a null manager.
         IDisconnectedElementManager listManager = amanager;

         if (listManager == null)
            return -1;

         // An empty list gives NO_POSITION, while a null manager gives -1.
         if (listManager.Count == 0)
            return NO_POSITION;

         return 0;
      }

      #endregion

		#region Properties

      /// <summary>
      /// Gets the HistoricalOverridesElementManager manager.
      /// </summary>
      public HistoricalOverridesElementManager HistoricalOverridesElementManager
      {
         // This is null when the element manager is not a HistoricalOverridesElementManager;
         // members that dereference it assume it is.
         get { return ElementManager as HistoricalOverridesElementManager; }
      }

      /// <summary>
      /// Gets the current override element.
      /// </summary>
      private HistoricalOverrideElementInfo CurrentElement
      {
         // This reads the element at the current position, so it needs a valid position.
         get { return HistoricalOverridesElementManager.ElementAt(Position); }
      }

      /// <summary>
      /// Gets whether this editormodel supports adding new objects.
      /// </summary>
      public override bool AllowNew
      {
         get { return false; }
      }

      /// <summary>
      /// Specifies whether or not the editor model supports reordering the columns.
      /// </summary>
      public override bool SupportsColumnReordering
      {
         get { return false; }
      }

      /// <summary>
      /// Specifies whether or not the editor model supports resizing column widths.
      /// </summary>
      public override bool SupportsColumnWidthResizing
      {
         get { return true; }
      }

      /// <summary>
      /// Specifies whether or not the editor model supports resizing row heights.
      /// </summary>
      public override bool SupportsRowHeightResizing
      {
         get { return false; }
      }

      /// <summary>
      /// Specifies whether or not the editor model supports reordering the rows.
      /// </summary>
      public override bool SupportsRowReordering
      {
         get { return false; }
      }

      /// <summary>
      /// Specifies whether or not this editor model supports sorting of any kind.
      /// </summary>
      public override bool SupportsSorting
      {
         get { return false; }
      }

      /// <summary>
      /// Specifies whether or not the editor model supports any column header label editing.
      /// </summary>
      public override bool SupportsColumnLabelEditing
      {
         get { return false; }
      }

      #endregion
   }
}
