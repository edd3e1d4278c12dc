/*
 * Filter editor model that defines no fields of its own. It caches one unique-values list model
 * built by the wrapped element. NewUniqueValuesListViewModel rebuilds the cache when the element
 * reports RequiresRefresh or NeedsUniqueValuesUpdate, then clears RequiresRefresh. Dispose
 * releases the cached model before the base.
 */
using System;
using Syrofen.Framework.ChangeLog.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.EditorModel
{
  /// <summary>
  /// Generic Change Log Uniques Values Filter Editor Model
  /// </summary>
  /// <exclude />
  public class GenericChangeLogUniqueValuesEditorModel : ChangeLogFilterEditorModelBase, IChangeLogUniqueValuesEditorModel
  {
    #region Fields

    /// <summary>
    /// Holds the cached list model, or null until first requested and after disposal.
    /// </summary>
    UniqueValuesListViewEditorModel m_uniqueValuesListViewModel;

    #endregion
    #region Constructor

    public GenericChangeLogUniqueValuesEditorModel(String name, object aoElement)
      : base(name, aoElement){}

    #endregion

    #region Methods

    public override void Dispose()
    {
      DisposeUniqueValuesListViewModel();
      base.Dispose();
    }

    public UniqueValuesListViewEditorModel NewUniqueValuesListViewModel()
    {
      if (ChangeLogUniqueValuesElement.RequiresRefresh
        || ChangeLogUniqueValuesElement.NeedsUniqueValuesUpdate)
      {
          DisposeUniqueValuesListViewModel();
      }

      if(m_uniqueValuesListViewModel == null)
      {
          m_uniqueValuesListViewModel = ChangeLogUniqueValuesElement.NewUniqueValuesListViewEditorModel();
      }

      // RequiresRefresh is cleared on every call, including when the cached model is reused.
      // NeedsUniqueValuesUpdate is left unchanged.
      ChangeLogUniqueValuesElement.RequiresRefresh = false;
      return m_uniqueValuesListViewModel;
    }

    #endregion

    #region Properties

    public IChangeLogUniqueValuesElement ChangeLogUniqueValuesElement
    {
      // This is null when Element is not an IChangeLogUniqueValuesElement.
      // NewUniqueValuesListViewModel would then throw on its first member access.
      get { return Element as IChangeLogUniqueValuesElement; }
    }

    #endregion

    #region Protected Methods

    protected override void InitializeFieldDefinitions()
    {
    }

    protected override string[] ElementProperties
    {
      get
      {
        return new String[] { };
      }
    }

    #endregion

    #region Private Methods
    private void DisposeUniqueValuesListViewModel()
    {
      if(m_uniqueValuesListViewModel != null){ m_uniqueValuesListViewModel.Dispose();}

      // Nulling the field makes the next request build a new model. A second call finds null and
      // skips Dispose.
      m_uniqueValuesListViewModel = null;
    }

    #endregion

  }
}
