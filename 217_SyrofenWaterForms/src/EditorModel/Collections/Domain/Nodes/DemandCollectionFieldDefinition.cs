/*
 * Defines a collection field that holds a parent form UI model and hands it on. When the base
 * class needs a table editor model for a collection, NewTableEditorModelFor wraps that collection
 * in a DemandCollectionTableEditorModel and passes the field's name, its numeric presentation
 * manager and the stored parent model. The demand grid takes its pattern list and its pattern
 * manager command from that parent model.
 */
using System;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.Domain.Nodes;

namespace Syrofen.Water.Forms.EditorModel.Collections.Domain.Nodes
{
    public class DemandCollectionFieldDefinition : CollectionDomainFieldDefinition
    {

        /// <summary>
        /// Set once in the constructor and only read after that; the base constructor gets every
        /// other argument.
        /// </summary>
        private IParentFormUIModel m_parentFormUIModel;
        
        public DemandCollectionFieldDefinition(
            string acollectionEditorModelName
            ,
            Type acollectionEditorType
            ,
            IElementEditorModel aeditormodel
            ,
            NumericPresentationManager anpm
            ,
            IField acollectionField 
            ,
            string aname 
            ,
            object aobjectDefaultValue
            ,
            IParentFormUIModel parentFormUIModel 
            )
            :
            base(
            acollectionEditorModelName
            , 
            acollectionEditorType
            ,
            aeditormodel 
            ,
            anpm
            ,
            acollectionField
            ,
            aname
            ,
            aobjectDefaultValue
           )
        {
            m_parentFormUIModel = parentFormUIModel;
        }


        protected override ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            // The collection argument must be an ICollectionFieldListManager, or the cast throws.
            return new DemandCollectionTableEditorModel((ICollectionFieldListManager)acollection, Name, NumericPresentationManager, ParentFormUIModel);
            
        }

        protected IParentFormUIModel ParentFormUIModel
        {
            get { return m_parentFormUIModel; }
        }

    }
}
