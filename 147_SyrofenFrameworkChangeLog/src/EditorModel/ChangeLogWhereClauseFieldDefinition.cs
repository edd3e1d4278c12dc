/*
 * Field definition that ignores the requested position and always reads position 0, so every row
 * yields the same single where-clause value.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.ChangeLog.EditorModel
{
  public class ChangeLogWhereClauseFieldDefinition : FieldDefinition
  {
    #region Constructor

    public ChangeLogWhereClauseFieldDefinition(IElementEditorModel deemb, IField aad, String asName)
      : base(deemb, aad, asName) { }

    #endregion

    #region Methods

    public override object GetValueAt(int aposition)
    {
      return base.GetValueAt(0);
    }

    #endregion
  }
}
