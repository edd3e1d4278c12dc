/*
 * Shows one fixed text value for every element: the name of the active terrain model, read once
 * when the definition is built, or the localized "None" text when the application model reports no
 * name. GetValue ignores the element id it is given, so the label does not follow later changes of
 * the active model.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Application;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.EditorModel.Alternatives
{
  public class ActiveTerrainModelLabelFieldDefinition : DomainFieldDefinition
  {

    private string m_activeTerrainModelLabel;

    public ActiveTerrainModelLabelFieldDefinition(IApplicationModel applicationModel, IElementEditorModel editorModel, IField attribute, string name, object defaultValue)
      : base(editorModel, attribute, name, defaultValue)
    {
      GetActiveTerrainModelLabel(applicationModel);
    }

    public override object GetValue(int aid)
    {
      return m_activeTerrainModelLabel;
    }

    public override FieldDataType FieldDataType
    {
      get
      {
        return FieldDataType.Text;
      }
    }

    private void GetActiveTerrainModelLabel(IApplicationModel applicationModel)
    {
      // The application model passed to the constructor must be a StormSewerApplicationModel, or
      // this cast throws InvalidCastException.
      StormSewerApplicationModel ssApp = (StormSewerApplicationModel)applicationModel;

      m_activeTerrainModelLabel = ssApp.GetActiveTerrainModelName();

      if (m_activeTerrainModelLabel == null)
        m_activeTerrainModelLabel = TextManager.Current["None"];
    }

  }
}
