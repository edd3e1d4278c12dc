/*
 * Drives the extreme flow setup grid, where each row turns the extreme flow factor on or off,
 * shows a read-only unit load, picks a method and holds a constant and an adjustment multiplier.
 * Which cells are editable depends on the row's use flag and chosen method, and changes to use or
 * method are committed at once. Rows cannot be added or removed through the grid; they arrive
 * through the batch edit calls. These must run in order: BeginBatchEdit, BatchAddNew once per row,
 * then EndBatchEdit. Three static properties hold managers and the parent form model shared by
 * every instance.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Library;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewer.EditorModel.Collections.ExtremeFlowFactors
{
  public class EffSetupCollectionTableEditorModel : EffTableCollectionTableEditorModelBase, IBatchEdit
  {
    #region Private Members

    /// <summary>
    /// Static, so the value set through the matching property applies to every instance of this
    /// class.
    /// </summary>
    private static IModelingElementManager m_managerUnitSanitaryLoad;
    private static IModelingElementManager m_managerEffManager;
    private static IParentFormUIModel m_parentFormUIModel;
    /// <summary>
    /// Set while Commit runs so a ValueSet raised during the commit does not start a second commit.
    /// </summary>
    private bool m_boolCommitting;
    /// <summary>
    /// Ids of rows added since BeginBatchEdit, reported together by EndBatchEdit.
    /// </summary>
    private IList m_batchAddedIndices = new ArrayList();   // List of ints
    /// <summary>
    /// Edit id saved by BeginBatchEdit and restored by EndBatchEdit; it stays -1 until a batch
    /// starts.
    /// </summary>
    private int m_intOriginalEditId = -1;


    #endregion

    #region Constructors

    public EffSetupCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs args)
      : base(aicflm, stringName, anpm, args)
    {
    }

    #endregion

    #region IBatchEdit Members

    /// <summary>
    /// Starts an Batch Edit.
    /// After calling this function, an array of values can be added to an element using BatchAddNew without requiring a manual Edit.  After all 
    /// new elements have been added EndBatchEdit function must be called to complete the Batch Edit.
    /// </summary>
    public void BeginBatchEdit()
    {
      // The edit id is saved before EndEdit so EndBatchEdit can put it back after the batch.
      m_intOriginalEditId = EditId;
      EndEdit();
      BatchAddedIndicies.Clear();
    }

    public void EndBatchEdit()
    {
      // Writes the backing field directly, restoring the id saved at the batch start.
      editId = m_intOriginalEditId;

      // One ItemsAdded notice lists all ids gathered by BatchAddNew, then element indices are
      // rebuilt.
      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, BatchAddedIndicies));
      InitializeElementIndices();
    }

    public void BatchAddNew(object[] aitemArray)
    {
      // Each call adds a row and records its id both for the closing notice and in ElementIndices.
      int intNewId = ListManager.Add();
      BatchAddedIndicies.Add(intNewId);
      ElementIndices.Add(intNewId);
      IList ilistFieldDefinitions = FieldDefinitions;
      // aitemArray is matched to FieldDefinitions by position, so its order must follow the
      // definition order built below: use, unit load, method, constant, multiplier. Null entries
      // are skipped, leaving whatever value the new row was given.
      for (int i = 0; i < ilistFieldDefinitions.Count; i++)
      {
        object objItem = aitemArray[i];
        if (objItem != null)
        {
          ((IPositioningFieldDefinition)(ilistFieldDefinitions[i])).SetValueAt(intNewId, aitemArray[i]);
        }
      }
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// New and remove are off, so the grid cannot change the row set; edit stays on.
    /// </summary>
    public override bool AllowNew
    {
      get
      {
        return false;
      }
    }

    public override bool AllowEdit
    {
      get
      {
        return true;
      }
    }

    public override bool AllowRemove
    {
      get
      {
        return false;
      }
    }

    public IList BatchAddedIndicies
    {
      get
      {
        return m_batchAddedIndices;
      }
      set
      {
        m_batchAddedIndices = value;
      }
    }

    public static IModelingElementManager UnitSanitaryLoadManager
    {
      get
      {
        return m_managerUnitSanitaryLoad;
      }
      set
      {
        m_managerUnitSanitaryLoad = value;
      }
    }

    public static IModelingElementManager ExtremeFlowFactorManager
    {
      get
      {
        return m_managerEffManager;
      }
      set
      {
        m_managerEffManager = value;
      }
    }

    public static IParentFormUIModel ParentFormUIModel
    {
      get
      {
        return m_parentFormUIModel;
      }
      set
      {
        m_parentFormUIModel = value;
      }
    }

    public override bool SupportsColumnLabelEditing
    {
      get
      {
        return false;
      }
    }

    public override bool SupportsColumnReordering
    {
      get
      {
        return false;
      }
    }

    public override bool SupportsRowReordering
    {
      get
      {
        return false;
      }
    }


    #endregion

    #region Protected Methods

    protected override void InitializeFieldDefinitions()
    {
      IEditField efBaseLoadEditField = null;

      // ExtremeFlowSetupCollection_EffUse
      efBaseLoadEditField = CollectionFieldListManager.Field("ExtremeFlowSetupCollection_EffUse") as IEditField;
      // Use is a plain domain definition; setting it triggers EffUse_ValueSet, which commits right
      // away.
      FieldDefinitions.Add(new DomainFieldDefinition(
        this,
        efBaseLoadEditField,
        efBaseLoadEditField.Name,
        efBaseLoadEditField.DefaultValue));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += EffUse_ValueSet;

      // ExtremeFlowSetupCollection_EffUnitLoad
      efBaseLoadEditField = (IEditField)CollectionFieldListManager.Field("ExtremeFlowSetupCollection_EffUnitLoad");
      // Unit load comes from the factory with the current project and is made read-only for every
      // row by HandleAlwaysReadOnly.
      FieldDefinitions.Add(GenericFieldDefinitionFactory.NewDomainFieldDefinition(
        this,
        NumericPresentationManager,
        (CollectionArguments.ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject,
        efBaseLoadEditField as IDomainField));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleAlwaysReadOnly;

      // ExtremeFlowSetupCollection_EffExtemeFlowMethod
      const bool SUPPORTS_NO_POSITION_CHOICES = true;
      efBaseLoadEditField = (IEditField)CollectionFieldListManager.Field("ExtremeFlowSetupCollection_EffExtemeFlowMethod");
      // The method is a choice definition whose support element reference commands receive a
      // delegate returning the current ElementId. It becomes read-only when use is off and, like
      // use, commits on every value set.
      FieldDefinitions.Add(GenericFieldDefinitionFactory.NewDomainFieldDefinition(
        this,
        NumericPresentationManager,
        (CollectionArguments.ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject,
        efBaseLoadEditField as IDomainField,
        GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(
        efBaseLoadEditField,
        CollectionArguments.ApplicationModel,
        delegate() { return ElementId; },
        this),
        string.Empty,
        true));
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = SUPPORTS_NO_POSITION_CHOICES;
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleEFMReadOnly;
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += EffUse_ValueSet;

      // ExtremeFlowSetupCollection_EffConstant
      efBaseLoadEditField = (IEditField)CollectionFieldListManager.Field("ExtremeFlowSetupCollection_EffConstant");
      // The constant is editable only while use is on and the method value is 0, per
      // HandleConstantReadOnly.
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
        this,
        efBaseLoadEditField,
        efBaseLoadEditField.Name,
        efBaseLoadEditField.DefaultValue,
        NumericPresentationManager[((IDomainField)efBaseLoadEditField).FieldType.NumericFormatterName]));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleConstantReadOnly;

      // ExtremeFlowSetupCollection_EffAdjustmentMultiplier
      efBaseLoadEditField = (IEditField)CollectionFieldListManager.Field("ExtremeFlowSetupCollection_EffAdjustmentMultiplier");
      // The multiplier follows HandleReadOnly, which is the opposite of the constant's rule when
      // use is on.
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
        this,
        efBaseLoadEditField,
        efBaseLoadEditField.Name,
        efBaseLoadEditField.DefaultValue,
        NumericPresentationManager[((IDomainField)efBaseLoadEditField).FieldType.NumericFormatterName]));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleReadOnly;
    }

    protected override void InitializeColumnDefinitions()
    {
      // Widths are 8 for use, 25 for unit load and method, and 15 for constant and multiplier.
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ExtremeFlowSetupCollection_EffUse"), 8));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ExtremeFlowSetupCollection_EffUnitLoad"), 25));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ExtremeFlowSetupCollection_EffExtemeFlowMethod"), 25));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ExtremeFlowSetupCollection_EffConstant"), 15));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ExtremeFlowSetupCollection_EffAdjustmentMultiplier"), 15));
    }

    #endregion

    #region Private Methods

    private bool HandleAlwaysReadOnly(IFieldDefinition fd, int id)
    {
      return true;
    }

    private bool HandleEFMReadOnly(IFieldDefinition fd, int id)
    {
      IDomainFieldDefinition efeUse = FieldDefinitionNamed("ExtremeFlowSetupCollection_EffUse") as IDomainFieldDefinition;
      bool isEffInUse = (bool)efeUse.GetValue(id);
      // The method cell is locked whenever use is false.
      return !isEffInUse;
    }

    private bool HandleReadOnly(IFieldDefinition fd, int id)
    {
      IDomainFieldDefinition efeUse = FieldDefinitionNamed("ExtremeFlowSetupCollection_EffUse") as IDomainFieldDefinition;
      IDomainFieldDefinition efeMethod = FieldDefinitionNamed("ExtremeFlowSetupCollection_EffExtemeFlowMethod") as IDomainFieldDefinition;
      bool isEffInUse = (bool)efeUse.GetValue(id);
      object effMethodIndex = efeMethod.GetValue(id);
      // Use on with method 0 locks the multiplier, use on with any other method unlocks it, and
      // use off locks it. For use true and method 0 this returns true; for use true and method 3
      // it returns false.
      if (isEffInUse && effMethodIndex != null && effMethodIndex is int && ((int)effMethodIndex) == 0)
      {
        return true;
      }
      return !isEffInUse;
    }

    private bool HandleConstantReadOnly(IFieldDefinition fd, int id)
    {
      IDomainFieldDefinition efeUse = FieldDefinitionNamed("ExtremeFlowSetupCollection_EffUse") as IDomainFieldDefinition;
      IDomainFieldDefinition efeMethod = FieldDefinitionNamed("ExtremeFlowSetupCollection_EffExtemeFlowMethod") as IDomainFieldDefinition;
      bool isEffInUse = (bool)efeUse.GetValue(id);
      object effMethodIndex = efeMethod.GetValue(id);
      // Only use on with method 0 makes the constant editable; every other combination, including
      // use off, locks it.
      if (isEffInUse && effMethodIndex != null && effMethodIndex is int && ((int)effMethodIndex) == 0)
      {
        // if the method is constant then this needs to be editable
        return false;
      }
      return true;
    }

    private void EffUse_ValueSet(object sender, EventArgs e)
    {
      // Guards against re-entry: if Commit raises ValueSet again, the nested call sees the flag
      // and returns.
      if (!m_boolCommitting)
      {
        m_boolCommitting = true;
        try
        {
          Commit();
        }
        finally
        {
          // Cleared in finally so a failing Commit does not leave later value sets ignored.
          m_boolCommitting = false;
        }
      }
    }

    private IList EffMethodList(IFieldDefinition fd, int id)
    {

      IDomainFieldDefinition efeUse = FieldDefinitionNamed("ExtremeFlowSetupCollection_EffUse") as IDomainFieldDefinition;
      bool isEffInUse = (bool)efeUse.GetValue(id);

      // The choice list comes from the extreme flow factor manager with groups shown, plus a
      // constant entry whose value is 0, the value the read-only handlers treat as constant.
      ModelingElementManagerWrapper managerWrap = new ModelingElementManagerWrapper(
        ExtremeFlowFactorManager,
            true, // showgroups
            new DictionaryEntryEx(TextManager.Current["ConstantEFF"], 0, DictionaryEntryExStringType.DisplayString),
        ParentFormUIModel.SyrofenParentFormModel.CurrentProject.Options.ElementIdentifierFormat
        );

      return managerWrap.AvailableChoices(fd, id);
    }

    private void HandleEditEFF()
    {
      // Does nothing until ParentFormUIModel is set. Otherwise it commits first so the command
      // sees the current values, then opens the method at the current Position by its id.
      if (ParentFormUIModel != null)
      {
        Commit();
        IPositioningFieldDefinition effmethodFD = (IPositioningFieldDefinition)FieldDefinitionNamed("ExtremeFlowSetupCollection_EffExtemeFlowMethod");
        object objValue = effmethodFD.GetValueAt(Position);
        ParentFormUIModel.ExecuteCommand(CommandType.EditEfferctiveFlowFactor, (int)objValue);
      }
    }

    #endregion
  }
}
