/*
 * Keeps signal elements in the base list manager and mirrors them in a dictionary keyed by label.
 * ContainsSignal is therefore a dictionary lookup, while GetIndexOf scans the list. Add and Delete
 * update both stores, and the only field exposed for the list is SignalLabel.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;

namespace Syrofen.SCADA.Forms.Domain.Signals
{
    public class SignalElementManager : SelectableObjectListManagerBase
    {
        #region Constructor(s)
        public SignalElementManager()
        {
            this.Signals = new Dictionary<string, SignalElement>();
            InitializeFields();
        }

	    #endregion Constructor(s)

	    #region Public method(s)

        /// <summary>
        /// The base Add builds the element through NewElement, which copies the SignalElement
        /// passed as the first argument. A duplicate label overwrites the dictionary entry, so the
        /// dictionary points at the latest element while the list keeps both.
        /// </summary>
        public override object Add(object[] aarrayArgs)
        {
            SignalElement element = (SignalElement)base.Add(aarrayArgs);
            if (!this.Signals.ContainsKey(element.SignalLabel))
                this.Signals.Add(element.SignalLabel, null);

            this.Signals[element.SignalLabel] = element;

            return element;
        }

        public override void Delete(int aiIndex)
        {
            // The element is read before the base delete so its label is still at hand. The label
            // entry is dropped even when another element in the list shares it.
            SignalElement element = (SignalElement)Elements()[aiIndex];
            this.Signals.Remove(element.SignalLabel);
            base.Delete(aiIndex);
        }

        public override FieldCollection SupportedFields()
        {
            return m_fields;
        }

        public bool ContainsSignal(string signalLabel)
        {
            // NULs are stripped from the query to match the stripping done when the label was
            // stored.
            return this.Signals.ContainsKey(signalLabel.Replace("\0",""));
        }

        /// <summary>
        /// Returns the index of the first exact match, or -1 when none matches. Unlike
        /// ContainsSignal, the name is compared as given.
        /// </summary>
        public int GetIndexOf(string signalName)
        {
            int index = -1;

            for (int i = 0; i < Count; i++ )
            {
                if (((SignalElement)Elements()[i]).SignalLabel == signalName)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }
        #endregion Public method(s)
        
        #region Public properties(s)
        public override Type ElementType
        {
            get { return typeof(SignalElement); }
        }
        #endregion Public properties(s)

        #region Protected method(s)
        protected override object NewElement(object[] aarrayArgs)
        {
            return new SignalElement(((SignalElement)aarrayArgs[0]).Id, ((SignalElement)aarrayArgs[0]).SignalLabel);
        }

        protected override void SetDefaultValues(int aiPosition)
        {
        }
        #endregion Protected method(s)

        #region Private method(s)
        private void InitializeFields()
        {
            if (m_fields == null)
            {
                m_fields = new FieldCollection();
                IAttributeDefinition aiad = null;
                IField field = null;

                aiad = new DisconnectedAttributeDefinition("SignalLabel", typeof(string));
                field = new ObjectListAttributeModel(aiad, this, "SignalLabel");
                m_fields.Add(field);
            }
        }

		#endregion Private method(s)

		#region Private Properties

		private IDictionary<string, SignalElement> Signals { get; set; }

		#endregion Private Properties

		private FieldCollection m_fields;
	}
}
