/*
 * Holds a signal's integer id and its label. The constructor strips NUL characters from the label,
 * and UpdateId can replace the id afterwards.
 */
using System;

namespace Syrofen.SCADA.Forms.Domain.Signals
{
    public class SignalElement
    {
        #region Constructor(s)
        public SignalElement(int id, string label)
        {
            this.Id = id;
            this.SignalLabel = label.Replace("\0",""); //remove any null string that may be returned by the plugin
        }

	    #endregion Constructor(s)

	    #region Public method(s)

        public void UpdateId(int id)
        {
            this.Id = id;
        }
        #endregion Public method(s)
        
        #region Public properties(s)
        public int Id { get; private set; }

        private string m_signalLabel;
        /// <summary>
        /// Assigning through this setter stores the label exactly as given, with no NUL stripping.
        /// </summary>
        public string SignalLabel
        {
            get { return m_signalLabel; }
            set { m_signalLabel = value; }
        }

		#endregion Public properties(s)
	}
}
