/*
 * Base model for a grid that sets two scenarios side by side. It holds the two scenarios and
 * starts with empty column and field definition lists for subclasses to fill in
 * InitializeFieldDefinitions. It also tracks a current row position that raises PositionChanged
 * when it moves. Rows, their count, labels and element ids come from subclasses. Edit hooks,
 * commit, validation and removal do nothing, and AllowNew and AllowRemove are false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using Syrofen.Domain;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.ScenarioComparison.EditorModel
{
   public abstract class ComparisonTableEditorModelBase: ITableEditorModel, IDomainElementEditorModel, IElementEditorModel, IFlexGridTableEditorModel
   {
      /// <summary>
      /// Both lists start empty and are exposed directly, so subclasses add to them in place.
      /// </summary>
      private IList columnDefinitions = new ArrayList();
      private IList fieldDefinitions = new ArrayList();
      private int position;
      private IScenario scenario1;
      private IScenario scenario2;

      #region Overriden Methods
      public abstract string GetRowLabelAt(int aindex);
      public abstract int Count {get;}
      public abstract string Label {get;}
      public abstract int ElementIdAt(int aiPosition);
      protected abstract void InitializeFieldDefinitions();
      #endregion 

      #region Public Properties
      /// <summary>
      /// Width of the row header column in characters; subclasses may override it.
      /// </summary>
      public virtual int RowHeaderColumnWidthInCharacters
      {
         get{ return 45;}
      }
      #endregion

      #region ITableEditorModel Members

      public IList ColumnDefinitions
      {
         get{return columnDefinitions;}
      }

      public bool SupportsColumnLabelEditing
      {
         get{return false;}
      }

      public bool SupportsColumnReordering
      {
         get{return false;}
      }

      public bool SupportsColumnWidthResizing
      {
         get{return true;}
      }

      public bool SupportsRowHeightResizing
      {
         get{return true;}
      }

      public bool SupportsRowReordering
      {
         get{return false;}
      }

      public bool SupportsSorting
      {
         get{return false;}
      }

      /// <summary>
      /// Returns -1 to signal that no row was added, in line with AllowNew being false.
      /// </summary>
      public int AddNew()
      {
         return -1;
      }

      public bool AllowEdit
      {
         get{return true;}
      }

      public bool AllowNew
      {
         get{return false;}
      }

      public bool AllowRemove
      {
         get{return false;}
      }
      #endregion

      #region IEditorModelMembers
      public event Syrofen.Framework.Support.FormatChangeHandler FormatChanged;
      public event Syrofen.Framework.Adapting.PositionChangeHandler PositionChanged;
      public event Syrofen.Framework.Adapting.ItemsChangedEventHandler ItemsChanged;
      public int Position
      {
         get{ return position;}
         // The event fires only when the value actually changes, so setting the same position
         // twice raises it once.
         set
         {
            if(Position != value)
            {
               position = value;
               OnPositionChanged(new PositionEventArgs(Position));    
            }
         }
      }
      /// <summary>
      /// Ignored, since AllowRemove is false.
      /// </summary>
      public void RemoveIndices(IList aindices)
      {
         return;
      }
      public string Validate()
      {
         return null;
      }
      #endregion

      #region ICommitModel
      /// <summary>
      /// Nothing is ever pending, so commit reports 0 and IsDirty stays false.
      /// </summary>
      public int Commit()
      {
         return 0;
      }
      public bool IsDirty
      {
         get{ return false;}
      }
      #endregion

      #region IDisposable Members

      public void Dispose()
      {
      }

      #endregion

      #region IEditableObject Members

      public void BeginEdit()
      {
      }

      public void CancelEdit()
      {
      }

      public void EndEdit()
      {
      }

      #endregion

      #region IDomainElementEditorModel Members

      /// <summary>
      /// Linear search over FieldDefinitions comparing names with ==, so the match is exact and
      /// case-sensitive. The first match wins, and null means no definition has that name.
      /// </summary>
      public IFieldDefinition FieldDefinitionNamed(string astringName)
      {
         foreach(IFieldDefinition fld in FieldDefinitions)
         {
            if(fld.Name == astringName)
               return fld;

         }
         return null;
      }

      #region IElementEditorModel Members

      public IList FieldDefinitions
      {
         get{return fieldDefinitions;}
      }

      /// <summary>
      /// The table is not tied to a single element, so ElementId and ElementTypeID are both 0.
      /// </summary>
      public int ElementId
      {
         get{ return 0;}
      }

      public int ElementTypeID
      {
         get{ return 0;}
      }
      #endregion
      #endregion

      #region Constructor
      public ComparisonTableEditorModelBase(IScenario scenario1, IScenario scenario2)
      {
         this.scenario1 = scenario1;
         this.scenario2 = scenario2;
      }
      #endregion

      #region Protected Event Helpers
      /// <summary>
      /// Each helper checks for subscribers first, so raising an event with none attached does
      /// nothing.
      /// </summary>
      protected void OnPositionChanged(PositionEventArgs e)
      {
         if(PositionChanged != null)
            PositionChanged(this, e);
      }
      protected void OnFormatChanged(FormatChangeEventArgs e)
      {
         if(FormatChanged != null)
            FormatChanged(this, e);
      }
      protected void OnItemsChanged(ItemsChangedEventArgs e)
      {
         if(ItemsChanged != null)
            ItemsChanged(this, e);
      }
      #endregion

      #region Protected Properties
      protected IScenario Scenario1
      {
         get{return scenario1;}
      }
      protected IScenario Scenario2
      {
         get{return scenario2;}
      }
      /// <summary>
      /// Only Scenario1's manager is consulted here; Scenario2 plays no part in finding the data
      /// set.
      /// </summary>
      protected IDomainDataSet DomainDataSet
      {
         get{return Scenario1.Manager.DomainDataSet;}
      }
      #endregion
   }
}
