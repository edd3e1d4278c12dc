/*
 * Holds the controls section, which has no table fields. WriteToStream writes what the base
 * WriteOutData produces and then ControlsText exactly as set. ControlsText starts empty, so when
 * it is never set, only the base output is written.
 */
using System.IO;
namespace Syrofen.SwmmInputBuilder
{
    public class SwmmControlInputSection : SwmmInputSection 
    {
        #region Fields
        private string m_stringControlsText = string.Empty;
        #endregion //Fields

        #region Constructors

        public SwmmControlInputSection() : base(SwmmSectionNames.CONTROLS)
        {
        }

        #endregion //Constructors

        #region SwmmInputSection Overrides

        protected override void InitializeFields()
        {
            
        }
        #endregion //SwmmInputSection Overrides

        #region Properties
        public string ControlsText
        {
            get { return m_stringControlsText; }
            set { m_stringControlsText = value; }
        }
        #endregion //Properties

        #region Read/Write Methods
        public override void WriteToStream(ref StreamWriter writer)
        {
            writer.Write(WriteOutData());
            writer.Write(ControlsText);
        }
        #endregion
    }
}
