/*
 * Abstract base for the load density tables. It adds the ITableEditorModel members on top of the
 * disconnected object editor model, with fixed capabilities that allow only column width resizing.
 * Subclasses supply the column definitions, the Clear step and both RefreshTable overloads.
 */
using System;
using System.Windows.Forms;
using System.Collections;

using Syrofen.Support.Support;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;

using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;

namespace Syrofen.LoadBuilder.Adapting
{
	/// <summary>
	/// Base class for Load Densities EditorModels
	/// </summary>
  public abstract class LoadDensitiesTableModelBase : DisconnectedObjectEditorModelBase, ITableEditorModel
  {
    #region Member Variables

    /// <summary>
    /// Created by the field initializer, so it exists before the constructor fills it.
    /// </summary>
    private IList m_listColumnDefinitions = new ArrayList(2);

    #endregion

    #region Constructors

    public LoadDensitiesTableModelBase(string astringName, IObjectListManager amanager, NumericPresentationManager anpm) 
      : base(astringName, amanager, anpm)
    {
      // This runs before any subclass constructor body, so subclass column setup can use only
      // state that is already available at this point.
      InitializeColumnDefinitions();
    }

    #endregion

    #region Public Methods

    public abstract void RefreshTable(Array demandTypes, double[] adoubleLoadDensities);

    public abstract void RefreshTable(Array demandTypes);

    #endregion

    #region ITableEditorModel Members

    public string GetRowLabelAt(int aindex)
    {
      // Row labels are one-based: index 0 shows "1".
      return (aindex + 1).ToString();
    }

    public bool SupportsRowReordering
    {
      get
      {
        return false;
      }
    }

    public bool SupportsColumnReordering
    {
      get
      {
        return false;
      }
    }

    public bool SupportsSorting
    {
      get
      {
        return false;
      }
    }

    public IList ColumnDefinitions
    {
      get
      {
        return m_listColumnDefinitions;
      }
    }

    public bool SupportsColumnWidthResizing
    {
      get
      {
        return true;
      }
    }

    public bool SupportsColumnLabelEditing
    {
      get
      {
        return false;
      }
    }

    public bool SupportsRowHeightResizing
    {
      get
      {
        return false;
      }
    }

    #endregion

    #region Protected Methods

    protected abstract void InitializeColumnDefinitions();
    
    #endregion

    #region Protected Abstract Methods

    protected abstract void Clear();

    #endregion

  }
}
