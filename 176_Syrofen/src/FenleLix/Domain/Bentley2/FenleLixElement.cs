/*
 * Base for FenleLix elements. Each element has an ID that starts as ID_NOT_SET, a label, an
 * orientation flag and a list of message keys added through AddMessage.
 */
using System.Collections.Generic;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.User;

namespace Syrofen.FenleLix.Domain.Bentley2
{
    public class FenleLixElement : IElementData
    {
        public const int ID_NOT_SET = -1;

        #region Creation

        public FenleLixElement()
        {
            // Initialize is virtual and called from here, so a subclass's override runs before
            // that subclass's constructor body.
            Initialize();
        }

        protected virtual void Initialize()
        {
            ID = ID_NOT_SET;
            HasBeenOriented = false;
        }

        #endregion

        #region Properties

        public virtual int ID { get; set; }
        public virtual string Label { get; set; }
        public bool HasBeenOriented { get; set; }

        #endregion

        #region UI Methods
        /// <summary>
        /// Returns null when no label has been set.
        /// </summary>
        public override string ToString()
        {
            return Label;
        }
        #endregion

        #region Error reporting
        public void AddMessage(MessageKeys message)
        {
            _UserMessagesGenerated.Add(message);
        }

        public IEnumerable<MessageKeys> MessagesGenerated { get { return _UserMessagesGenerated; } }
        #endregion

        #region private data

        /// <summary>
        /// Messages are kept in the order they were added, duplicates included; 5 is only the
        /// initial capacity.
        /// </summary>
        private List<MessageKeys> _UserMessagesGenerated = new List<MessageKeys>(5);

        #endregion
    }
}
