/*
 * Field definition for the hydrograph that belongs to one inflow row. It resolves a parent element
 * ID and the row's hydrograph index, then fetches the matching hydrograph field from the inflow
 * list collection field and reads or stores its rows through a nested table editor model.
 * ParentPosition controls how the parent is found: -1 uses the owning editor model's current
 * element, and any other value asks for the element at that position. Reading first snapshots the
 * pre-edit value, then refreshes the live table model. The owning editor model must implement
 * IInflowListCollectionTableEditorModel, because every method casts to it.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    #region Custom Definition Objects
    public class InflowHydrographListCollectionFieldDefinition : CollectionDomainFieldDefinition
    {
        #region Properties

        /// <summary>
        /// The inflow list table editor model sets this before it builds a report section. The
        /// default of -1 selects the current element.
        /// </summary>
        public int ParentPosition
        {
            get { return m_intParentPosition; }
            set { m_intParentPosition = value; }
        }

        #endregion

        #region Constructors
        public InflowHydrographListCollectionFieldDefinition(string name, Type collectionType, IElementEditorModel editorModel, NumericPresentationManager npm, IField attribute, string attributeName, IInflowListCollectionField inflowCollectionField)
            : base(name, collectionType, editorModel, npm, attribute, attributeName)
        {
            m_inflowCollectionField = inflowCollectionField;
        }


        #endregion
       

        #region _Protected Methods_
        
        /// <summary>
        /// avalue must be a collection table editor model, and its field list manager becomes the
        /// hydrograph rows stored for the parent. Example: with ParentPosition 2 and row aid 0
        /// holding hydrograph index 5, the field for (element at position 2, index 5) receives the
        /// edited rows.
        /// </summary>
        protected override void SetAttributeValue(int aid, object avalue)
        {
            int nParentID;
            if (ParentPosition == -1)
            {
                nParentID = ((IInflowListCollectionTableEditorModel)EditorModel).DomainElementID();
            }
            else
            {
                nParentID = ((IInflowListCollectionTableEditorModel)EditorModel).DomainElementID(ParentPosition);
            }

            int nInflowLoadingID = ((IInflowListCollectionTableEditorModel)EditorModel).ItemIDAt(aid);

            IInflowHydrographListCollectionField inflowHydListCollField = InflowListCollectionField.GetHydrographFieldFor(nParentID, nInflowLoadingID);

            inflowHydListCollField.SetValue(nParentID, ((CollectionElementTableEditorModelBase)avalue).CollectionFieldListManager);
        }

        /// <summary>
        /// CacheEditValueOld runs before the fetch, so the old copy is taken from the stored value
        /// before any refresh. The returned object is the shared CollectionTableEditorModel after
        /// RefreshTableEditorModelOn has loaded it, not a new instance.
        /// </summary>
        protected override object GetAttributeValue(int aid)
        {
            int nParentID;
            if (ParentPosition == -1)
            {
                nParentID = ((IInflowListCollectionTableEditorModel)EditorModel).DomainElementID();
            }
            else
            {
                nParentID = ((IInflowListCollectionTableEditorModel)EditorModel).DomainElementID(ParentPosition);
            }

            CacheEditValueOld(aid);

            IInflowHydrographListCollectionField inflowLoadHydro = InflowListCollectionField.GetHydrographFieldFor(nParentID, ((IInflowListCollectionTableEditorModel)EditorModel).ItemIDAt(aid));

            object filteredHydro = inflowLoadHydro.GetValue(nParentID);

            RefreshTableEditorModelOn(filteredHydro);
            return CollectionTableEditorModel;
        }

        /// <summary>
        /// Only the first call builds the old copy. While CollectionTableEditorModelOld is
        /// non-null, calls do nothing, so the first-seen value is kept.
        /// </summary>
        protected override void CacheEditValueOld(int aid)
        {
            if (CollectionTableEditorModelOld == null)
            {
                int nParentID;
                if (ParentPosition == -1)
                {
                    nParentID = ((IInflowListCollectionTableEditorModel)EditorModel).DomainElementID();
                }
                else
                {
                    nParentID = ((IInflowListCollectionTableEditorModel)EditorModel).DomainElementID(ParentPosition);
                }

                IInflowHydrographListCollectionField inflowLoadHydro = InflowListCollectionField.GetHydrographFieldFor(nParentID, ((IInflowListCollectionTableEditorModel)EditorModel).ItemIDAt(aid));

                object filteredHydro = inflowLoadHydro.GetValue(nParentID);

                CollectionTableEditorModelOld = NewTableEditorModelFor(filteredHydro);
            }
        }

        /// <summary>
        /// Each hydrograph collection is wrapped in an inflow hydrograph table editor that reuses
        /// this definition's name and numeric presentation manager.
        /// </summary>
        override protected ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            return new InflowHydrographListCollectionTableEditorModel((ICollectionFieldListManager)acollection, Name, NumericPresentationManager);
        }

        #endregion

        #region _Private Variable Declarations_

        private IInflowListCollectionField m_inflowCollectionField;
        /// <summary>
        /// -1 means "use the current element" in the three methods that resolve nParentID.
        /// </summary>
        private int  m_intParentPosition = -1;
        #endregion

        #region _Private Properties_
        private IInflowListCollectionField InflowListCollectionField
        {
            get
            {
                return this.m_inflowCollectionField;
            }
        }
        #endregion
    }
    #endregion Custom Definition Objects
}
