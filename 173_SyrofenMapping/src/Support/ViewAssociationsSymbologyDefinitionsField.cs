/*
 * Exposes each view's symbology definition ID as an integer field, read and written by view
 * position through ViewAssociationsManager. SetValue uses the manager's setter, so the view mode
 * and change events apply. SetValues instead writes the same value into every element directly,
 * without events or mode handling, and does not consult operation.
 */
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Mapping.Support
{
  class ViewAssociationsSymbologyDefinitionsField : ElementListManagerFieldBase, IEditField
  {
    public ViewAssociationsSymbologyDefinitionsField(IElementListManager manager)
      : base(manager)
    {
      m_manager = manager;
    }

    public override FieldDataType FieldDataType
    {
      get { return FieldDataType.Integer; }
    }

    public override string Name
    {
      get { return "ViewAssociationsSymbologyDefinitionsField"; }
    }

    public object DefaultValue
    {
      get { return 0; }
    }

    public override object GetValue(int position)
    {
      // The position is passed through, so a negative position reads the active view.
      return ViewAssociationsManager.GetSymbologyDefinitionID(position);
    }

    public void SetValue(int position, object value)
    {
      ViewAssociationsManager.SetSymbologyDefinitionID(position, (int)value, false);
    }

    public void SetValues(SetValuesOperation operation, object value)
    {
      // Bypasses SetSymbologyDefinitionID, so no change events are raised for these writes.
      for (int i = 0; i < m_manager.Count; i++)
      {
        ((ViewAssociationsElementManagerElement)m_manager.ElementAt(i)).SymbologyDefinitionID = (int)value;
      }
    }

    private ViewAssociationsManager ViewAssociationsManager
    {
      get
      {
        // The cast assumes the manager given to the constructor is a ViewAssociationsManager.
        return (ViewAssociationsManager)m_manager;
      }
    }
  }
}
