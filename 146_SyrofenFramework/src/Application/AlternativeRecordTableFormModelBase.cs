/*
 * Abstract base for a form that shows one alternative's records as tables: a system-record table
 * when the alternative type has system record fields, plus one table per domain element type that
 * supports the alternative's type. One constructor finds the data set and alternative through a
 * tree editor model and node identifier, the other through the alternative's manager; both cache
 * the data set and its element types. Subclasses build each table's editor model and show reports.
 * In type id lists, -1 marks the system-record table, and GetNewTableEditorModel treats any id
 * below 1 as that table. Selection and selection-set requests are forwarded with element ids to
 * the injected interactions for the current project.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

//Legacy code in need of PPW
#pragma warning disable 1591

namespace Syrofen.Framework.Application
{
	public abstract class AlternativeRecordTableFormModelBase : SyrofenFormModel
	{
        private IAlternative alternative;
        /// <summary>
        /// Cached at construction, so GetTableEditorModels walks the type order that existed then.
        /// </summary>
        private DomainElementTypeCollection domainElementTypes;
        private IDomainDataSet domainDataSet;

        /// <summary>
        /// Optional; when null, ZoomToElement reports false.
        /// </summary>
        private ZoomToElementHandler m_zoomToElement;
        private ISelectionSetInteraction m_selectionSetInteraction;
        private ISelectionInteraction m_selectionInteraction;
        private object m_measureStringDelegate;

		public AlternativeRecordTableFormModelBase( AlternativesTreeEditorModel treeEditorModel,
													ITreeNodeModel treeNodeModel,
													string astringName,
													IApplicationModel amodel,
													ZoomToElementHandler zoomToElement,
													ISelectionInteraction selectionInteraction,
													ISelectionSetInteraction selectionSetInteraction ) : base( astringName, amodel )
		{
			m_zoomToElement = zoomToElement;
			domainDataSet = treeEditorModel.DataSet;
			domainElementTypes = DomainDataSet.DomainDataSetType().DomainElementTypes();
			// The tree node's identifier, cast to int, is the alternative's element id in the tree
			// model's alternative manager.
			alternative = (IAlternative)treeEditorModel.AlternativeManager.Element((int)treeNodeModel.Identifier);
			m_selectionSetInteraction = selectionSetInteraction;
			m_selectionInteraction = selectionInteraction;
		}

		public AlternativeRecordTableFormModelBase( string astringName,
													IApplicationModel amodel,
													IAlternative aalternative,
													ZoomToElementHandler zoomToElement,
													ISelectionInteraction selectionInteraction,
													ISelectionSetInteraction selectionSetInteraction ) : base( astringName, amodel )
		{
			m_zoomToElement = zoomToElement;
			domainDataSet = aalternative.Manager.DomainDataSet;
			domainElementTypes = DomainDataSet.DomainDataSetType().DomainElementTypes();
			alternative = aalternative;
			m_selectionSetInteraction = selectionSetInteraction;
			m_selectionInteraction = selectionInteraction;
		}

		public void LoadSelectionSetContextMenu( ISelectionSetContextMenu contextMenu, ITableEditorModel tableModel )
		{
			contextMenu.LoadContextMenu( DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject, tableModel, SelectionSetInteraction );
		}

		public abstract void ShowReport( IEditorModel aeditormodel );

		public virtual bool UseCustomEditor()
		{
			return false;
		}

		public string GetDomainElementTypeLabel( int domainElementTypeId )
		{
			// Ids below 1, including the -1 system-record marker, get an empty label.
			if( domainElementTypeId < 1 ) return string.Empty;
            return TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName( domainElementTypeId )];		
		}

		public int[] DomainElementTypeIds()
		{
			DomainElementTypeCollection elementTypeCollection = DomainDataSet.DomainDataSetType().DomainElementTypes();
			HmIDCollection currentOrderIDsList = new HmIDCollection(elementTypeCollection.Count);
			// With no subclass override, the data set type's collection order is used as the
			// starting order.
			if (SortedDomainElementTypeIds==null)
			{
				foreach (IDomainElementType elemType in elementTypeCollection)
				{
					currentOrderIDsList.Add(elemType.Id);
				}
			}
			else
			{
				// The freshly allocated list is dropped in favour of the subclass's sorted ids.
				currentOrderIDsList = SortedDomainElementTypeIds;
			}

			return DomainElementTypeIds(currentOrderIDsList);
		}

		public int[] DomainElementTypeIds(HmIDCollection domainElementTypeIds)
		{
			// The final order comes from the type library; e.g. with system record fields and
			// supporting types 3 and 5, the result is [-1, 3, 5].
			HmIDCollection idCollection = DomainElementTypeLibrary.GetOrderedDomainElementTypeIDs(CurrentProject.DomainDataSet.DomainDataSetType(), domainElementTypeIds);
			IList elementTypeIDs = new ArrayList(idCollection.Count);
			if (Alternative.AlternativeType().SystemRecordFieldTypes().Count > 0)
			{
				elementTypeIDs.Add( -1 );
			}

			for (int ii=0; ii<idCollection.Count; ii++)
			{
				int id = idCollection[ii];
				IDomainElementType elementType = DomainDataSet.DomainDataSetType().DomainElementType(id);
				// Types that do not support this alternative's type are left out.
				if( elementType.SupportsAlternativeType( Alternative.AlternativeTypeID, true ) )
				{
					elementTypeIDs.Add(elementType.Id);
				}
			}
			return (int[])((ArrayList)elementTypeIDs).ToArray(typeof(int));
		}

		protected virtual HmIDCollection SortedDomainElementTypeIds
		{
			get { return null; }
		}
		

		public IEditorModel GetNewTableEditorModel( int domainElementTypeId )
		{
			// The -1 marker from DomainElementTypeIds lands here and yields the system-record
			// editor model.
			if( domainElementTypeId < 1 )
			{
				return NewSystemRecordEditorModel( Alternative );
			}
			else
			{
                return NewAlternativeTableEditorModel(DomainDataSet.DomainElementManager(domainElementTypeId), DomainDataSet.DomainDataSetType().DomainElementType(domainElementTypeId), Alternative);
			}
		}

		protected abstract ITableEditorModel NewAlternativeTableEditorModel(IDomainElementManager domainElementManager, IDomainElementType domainElementType, IAlternative alternative);

		public IEditorModel GetNewSystemRecordEditorModel()
		{
			return NewSystemRecordEditorModel( Alternative );
		}

		protected abstract IEditorModel NewSystemRecordEditorModel(IAlternative aalternative);

		public IEditorModel[] GetTableEditorModels()
		{
			return GetTableEditorModels(true);
		}

		public virtual IEditorModel[] GetTableEditorModels( bool aboolIncludeEmpty )
		{
			IList editorModels = new ArrayList();
			// The system-record table is added whenever such fields exist, whether or not the
			// include-empty flag is set.
			if( Alternative.AlternativeType().SystemRecordFieldTypes().Count > 0 )
			{
				IEditorModel systemEditorModel = NewSystemRecordEditorModel( Alternative );
				editorModels.Add( systemEditorModel );
			}

			for( int ii = 0; ii < DomainElementTypes.Count; ii++ )
			{
				IDomainElementType domainElementType = DomainElementTypes[ii];
				// Unlike DomainElementTypeIds, types with sub-element types are skipped, and the
				// cached construction order is used instead of the library ordering.
				if( domainElementType.SubElementTypes().Count == 0 && domainElementType.SupportsAlternativeType( Alternative.AlternativeTypeID, true ) )
				{
					ITableEditorModel newEditorModel = NewAlternativeTableEditorModel( DomainDataSet.DomainElementManager( domainElementType.Id ), domainElementType, Alternative );
					
					// The test reduces to include-empty or Count > 0; e.g. with aboolIncludeEmpty
					// false, a table with zero rows is left out.
					if( aboolIncludeEmpty || ( newEditorModel.Count > 0 && !aboolIncludeEmpty ) )
					{
						editorModels.Add( newEditorModel );
					}
				}
			}

			return (IEditorModel[])((ArrayList)editorModels).ToArray( typeof( IEditorModel ) );
		}

		public bool ZoomToElement( int elementID )
		{
			if( m_zoomToElement != null )
			{
				// True means the request was handed to the handler, not that the zoom succeeded.
				m_zoomToElement( elementID );
				return true;
			}

			return false;
		}

		public void CreateSelection(IDomainElementEditorModel domainElementEditorModel, HmIDCollection IDs )
		{
			// Selection calls pass the editor model's element type id along with the ids and
			// current project.
			SelectionInteraction.CreateSelection( domainElementEditorModel.ElementTypeID, IDs, DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject );
		}

		public void AddToSelection(IDomainElementEditorModel domainElementEditorModel, HmIDCollection IDs)
		{
			SelectionInteraction.AddToSelection( domainElementEditorModel.ElementTypeID, IDs, DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject );
		}

		public void RemoveFromSelection(IDomainElementEditorModel domainElementEditorModel, HmIDCollection IDs)
		{
			SelectionInteraction.RemoveFromSelection( domainElementEditorModel.ElementTypeID, IDs, DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject );
		}

		public void SelectInCurrentSelection(IDomainElementEditorModel domainElementEditorModel, HmIDCollection IDs)
		{
			SelectionInteraction.SelectInCurrentSelection( domainElementEditorModel.ElementTypeID, IDs, DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject );
		}

		public void CreateSelectionSet(IDomainElementEditorModel domainElementEditorModel, HmIDCollection IDs)
		{
			// Selection-set calls pass only the ids and current project; the editor model's type
			// is not forwarded.
			SelectionSetInteraction.CreateDomainSelectionSet( IDs, DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject );
		}

		public void AddToSelectionSet(IDomainElementEditorModel domainElementEditorModel, HmIDCollection IDs)
		{
			SelectionSetInteraction.AddToDomainSelectionSet( IDs, DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject );
		}

		public void RemoveFromSelectionSet(IDomainElementEditorModel domainElementEditorModel, HmIDCollection IDs)
		{
			SelectionSetInteraction.RemoveFromDomainSelectionSet( IDs, DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject );
		}

		public string AlternativeTypeName
		{
			get
			{
				string alternativeTypeLabel = Alternative.AlternativeType().Label;
				string alternativeTypeName = TextManager.Current[alternativeTypeLabel];
				return alternativeTypeName.StartsWith("#") ? alternativeTypeLabel : alternativeTypeName; //Returning the label if there's no localization available
			}
		}

		public string AlternativeLabel
		{
			get{ return Alternative.Label; }
		}

		public object OwnerWindow
		{
			get
			{
				return ApplicationModel.UserInterface.OwnerWindow;
			}
		}

		public bool HasSelectionSets
		{
			get
			{
				// Counts selection sets of the current project cast to IDomainProject.
				return (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).SelectionSetManager.Count > 0;
			}
		}

		public object MeasureStringDelegate
		{
			get{ return m_measureStringDelegate; }
			set{ m_measureStringDelegate = value; }
		}

		public IDomainProject CurrentProject
		{
			get
			{
				return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
			}
		}

		public string CurrentProjectLabel
		{
			get
			{
				// Without a current project the label is empty.
				if( DomainApplicationModel.ProjectManager.CurrentProject != null )
				{
					return DomainApplicationModel.ProjectManager.CurrentProject.Label;
				}

				return string.Empty;
			}
		}

		public DomainElementAvailabilityEventChannel DomainElementAvailabilityEventChannel
		{
			get{ return DomainApplicationModel.DomainElementAvailabilityEventChannel; }
		}

		protected IAlternative Alternative
		{
			get{ return alternative; }
		}

		protected IDomainDataSet DomainDataSet
		{
			get{ return domainDataSet; }
		}

		protected ISelectionSetInteraction SelectionSetInteraction
		{
			get{ return m_selectionSetInteraction; }
		}

		protected ISelectionInteraction SelectionInteraction
		{
			get{ return m_selectionInteraction; }
		}

		private HmIDCollection GetCurrentElementIDs( IDomainElementEditorModel domainElementEditorModel )
		{
			// Collects the editor model's element ids row by row in display order.
			HmIDCollection elementIDs = new HmIDCollection( domainElementEditorModel.Count );
			for( int ii = 0; ii < domainElementEditorModel.Count; ii++ )
			{
				elementIDs.Add( domainElementEditorModel.ElementIdAt( ii ) );
			}
			return elementIDs;
		}

		private DomainElementTypeCollection DomainElementTypes
		{
			get{ return domainElementTypes; }
		}
	}
}
