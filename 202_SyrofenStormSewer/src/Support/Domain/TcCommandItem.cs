/*
 * Menu command for one time-of-concentration method. Its Id is the integer value of a
 * TcMethodTypeEnum, and Execute turns that Id back into the enum and passes it to the shared
 * ITcCommand's AddTc. Execute records the position AddTc returns, which is then read through
 * Position.
 */
namespace Syrofen.StormSewer.Support.Domain
{
	using System;
	using Syrofen.Framework.Support;
  using Syrofen.Domain.StormSewer;

	/// <summary>
	/// Summary description for TcCommandItem.
	/// </summary>
	public class TcCommandItem : ITcCommandItem
	{

    #region Construction
    /// <summary>
    /// Only the enum's integer value is stored. Execute depends on this value round-tripping
    /// through the cast back to TcMethodTypeEnum.
    /// </summary>
    public TcCommandItem(TcMethodTypeEnum tcTypeMethod, string label, ITcCommand tcCommand) {
      m_intId = (int) tcTypeMethod;
       m_stringLabel = label;
       m_tcCommand = tcCommand;
    }
    #endregion

		/// <summary>
		/// Each call overwrites the stored position with the one returned by the latest AddTc.
		/// </summary>
		public void Execute()
		{
			m_intPosition = TcCommand.AddTc((TcMethodTypeEnum)Id);
		}

    public void Execute(object aobject) {
    }
    
    #region Properties
    public int Id {
      get {
        return m_intId;
      }
    } 
    
    public string Label {
      get {
        return m_stringLabel;
      }
      set {
      }
    } 
    
    public int ImageIndex {
      get {
        throw new System.NotImplementedException();
      }
    }

    public bool Checked {
      get {
        return false;
      }
    } 
    
    public bool DefaultItem {
      get {
        return false;
      }
    } 
    
    public bool Enabled {
      get {
        return true;
      }
    }
    
    public bool RadioCheck {
      get {
        return false;
      }
    }
    
    public int Shortcut {
      get {
        return 0;
      }
    }
    
    public string ToolTip {
      get {
        return string.Empty;
      }
    }
		/// <summary>
		/// This is 0 until Execute has run, and afterwards it is whatever the most recent AddTc
		/// returned.
		/// </summary>
		public int Position
		{
			get
			{
				return m_intPosition;
			}
		}
    private ITcCommand TcCommand {
      get {
        return m_tcCommand;
      }
    }
    #endregion

    #region Data
    int m_intId;
    string m_stringLabel;
    int m_intPosition;
    ITcCommand m_tcCommand;
    #endregion
  }
}
