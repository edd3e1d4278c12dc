/*
 * Undoable modify action for a NumericFormatter. After the change succeeds it broadcasts a format
 * change on its event channel, unless CancelEdit was called first. Its label wraps the base label
 * in the "hfa.NumericFormatterModifyActionElementLabelFormat" text.
 */
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Adapting
{
  internal class NumericFormatterModifyAction : UndoableDisconnectedElementModifyAction
  {
    private NumericFormatterEventChannel m_numericformattereventchannel;
    /// <summary>
    /// Once set by CancelEdit, the flag is never cleared.
    /// </summary>
    private bool m_cancelEdit;

    public NumericFormatterModifyAction(object aobject, PropertyMap apmBefore, PropertyMap apmAfter, NumericFormatterEventChannel achannel)
      : base(aobject, apmBefore, apmAfter)
    {
      m_numericformattereventchannel = achannel;
    }

    public void CancelEdit()
    {
      m_cancelEdit = true;
    }

    protected override void DoSucceeded()
    {
      if (m_cancelEdit == false)
      {
        NumericFormatterEventChannel.NotifyFormatChanged(NumericFormatter);
      }

      base.DoSucceeded();
    }

    protected override string ElementLabel
    {
      get
      {
        return TextManager.Current["hfa.NumericFormatterModifyActionElementLabelFormat", base.ElementLabel];
      }
    }

    private NumericFormatter NumericFormatter
    {
      get
      {
        return (NumericFormatter)Element;
      }
    }

    private NumericFormatterEventChannel NumericFormatterEventChannel
    {
      get
      {
        return m_numericformattereventchannel;
      }
    }
  }
}
