/*
 * Raises PropertyGridFieldsRequested so that handlers can see an element editor model together
 * with a list of field definitions. The two-argument notify method wraps its arguments in
 * PropertyGridFieldsRequestedEventArgs and passes them to the overload taking prebuilt args, which
 * raises the event only when there are subscribers. The args keep the list object they were given,
 * so every handler receives the caller's list.
 */
using System.Collections;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Support
{
    public class PropertyGridFieldsRequestedEventArgs : System.EventArgs
    {
        #region Constructors

        /// <summary>
        /// Both values are stored as given; the properties have private setters, so handlers cannot
        /// replace them, though the list itself can still be changed.
        /// </summary>
        public PropertyGridFieldsRequestedEventArgs(IElementEditorModel elementEditorModel, IList fieldDefinitions)
        {
            this.ElementEditorModel = elementEditorModel;
            this.FieldDefinitions = fieldDefinitions;
        }

        #endregion

        #region PublicProperties

        public IElementEditorModel ElementEditorModel
        {
            get; private set;
        }

        public IList FieldDefinitions
        {
            get; private set;
        }

        #endregion
    }

    public class PropertyGridFieldsRequestedEventChannel : IPropertyGridFieldsRequestedEventChannel
    {
        #region Events

        public event PropertyGridFieldsRequestedHandler PropertyGridFieldsRequested;

        #endregion

        #region Constructors

        public PropertyGridFieldsRequestedEventChannel()
        {

        }
        #endregion

        #region Methods

        public void NotifyPropertyGridFieldsRequested(IElementEditorModel elementEditorModel, IList fieldDefinitions)
        {
            NotifyPropertyGridFieldsRequested(new PropertyGridFieldsRequestedEventArgs(elementEditorModel, fieldDefinitions));
        }

        public void NotifyPropertyGridFieldsRequested(PropertyGridFieldsRequestedEventArgs e)
        {
            // With no subscribers the args are dropped and nothing happens.
            if (PropertyGridFieldsRequested != null)
            {
                PropertyGridFieldsRequested(this, e);
            }
        }
        #endregion        
    }
}
