/*
 * A collection field definition that passes every constructor argument, including the
 * SelectMultipleElementsCollectionEventArgs, straight to CollectionDomainFieldDefinition. It adds
 * a typed view of the collection table model and a way to mark the field as modified.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Drawing.Control.EditorModel.Collection;

namespace Syrofen.Drawing.Control.Adapting
{
public class SelectMultipleElementsCollectionFieldDefinition : CollectionDomainFieldDefinition
{
		public SelectMultipleElementsCollectionFieldDefinition( string acollectionEditorModelName,
		                                                        Type acollectionEditorType,
		                                                        IElementEditorModel aeditormodel,
		                                                        NumericPresentationManager anpm,
		                                                        IField acollectionField,
		                                                        string aname,
										SelectMultipleElementsCollectionEventArgs arguments)
										: base(acollectionEditorModelName, 
										acollectionEditorType,
										aeditormodel,
										anpm,
										acollectionField,
										aname, 
										arguments)
		{
		}
public SelectMultipleElementsCollectionTableEditorModel SelectMultipleElementsCollectionTableEditorModel
		{
			get
			{
				// The as cast yields null when the collection table model is of another type.
				return CollectionTableEditorModel as SelectMultipleElementsCollectionTableEditorModel;
			}
		}



public void MakeDirty()
{
			// Sets the status to Modified directly, without changing any value.
			EditStatus = EditStatus.Modified;
}
}
}
