/*
 * Inserts a list of element symbology children, meaning groups, annotation definitions and color
 * coding definitions, into the current mapping project, and settles collisions with existing
 * siblings by asking the user or by reusing a remembered answer. Insert runs three steps in order.
 * PreInsert resets the per-insert state, builds the map from incoming to current selection set IDs
 * and suspends redraw. DoInsert builds an ElementSymbologyTree of the incoming items, hangs it
 * under the target element-type or group node, and walks it parent-first through InsertChild and
 * PostInsertChild. PostInsert resumes redraw and reports any queued warnings once.
 * ElementSymbologyTree indexes elements by node type and ID, and subclasses hook in through
 * SetSymbologyDefinitionIDs, OnInsertChild and PostInsertChild.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Domain;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Forms;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Mapping.Support
{
    /// <summary>
	/// Summary description for ElementSymbologyInsertManager.
	/// </summary>
	public abstract class ElementSymbologyInsertManager
	{
        #region Constants (7)

        /// <summary>
        /// Node type codes. Paired with an element ID, they form the ElementIdentifier key of
        /// ElementSymbologyTree, and the same values are compared with
        /// ElementSymbologyChild.ParentElementType, so they must stay distinct. An element whose
        /// class GetNodeTypeId does not recognise falls back to RootNodeTypeId.
        /// </summary>
        private const int RootNodeTypeId                = 0;
        private const int GroupNodeTypeId               = 1;
        private const int NodeElementTypeNodeTypeId     = 2;
        private const int LinkElementTypeNodeTypeId     = 3;
        private const int PolygonElementTypeNodeTypeId  = 4;
        private const int AnnotationNodeTypeId          = 5;
        private const int ColorCodingNodeTypeId         = 6;

        #endregion Constants

        #region Fields (6) 

        /// <summary>
        /// Used to reach the current project and the application event channel; every
        /// project-dependent property below goes back through it on each access.
        /// </summary>
        readonly private IDomainApplicationModel   m_domainApplicationModel;
        /// <summary>
        /// Supplies the tree editor whose root nodes are the insert targets, along with the redraw,
        /// annotation and color coding refresh calls.
        /// </summary>
        readonly private ElementSymbologyUserControlModel   m_userControlModel;

        /// <summary>
        /// Remembered answer for group collisions. None means each collision opens a dialog; Yes,
        /// No, OK, Ignore or Cancel are applied to every later collision without asking. PreInsert
        /// resets both fields to None at the start of each insert.
        /// </summary>
        private DialogResult   m_groupCollisionDoForAll;
        private DialogResult   m_definitionCollisionDoForAll;

        /// <summary>
        /// True from PreInsert until the first notification is pushed. That first push clears the
        /// notification manager, and PostInsert shows its single summary warning only when this has
        /// become false.
        /// </summary>
        private bool                m_userNotificationReset;
        /// <summary>
        /// Maps each incoming selection set ID to the matching ID in the current project, or to -1
        /// when nothing matches; rebuilt by every PreInsert and read through GetNewSelectionSetId.
        /// </summary>
        private Dictionary<int, int> m_oldToNewSelectionSetIDs;

        #endregion Fields 

		#region Constructors (1) 

		//*****************************************************************************************
		/// <summary>
		/// 
		/// </summary>
		/// <param name="domainApplicationModel"> </param>
		/// <param name="userControlModel"> </param>
		//-----------------------------------------------------------------------------------------
        protected ElementSymbologyInsertManager(IDomainApplicationModel domainApplicationModel, ElementSymbologyUserControlModel userControlModel)
		{
            // Neither argument is checked. MappingProject and PreInsert dereference both, while
            // PostInsert is the only place that tests the application model for null.
            m_domainApplicationModel       = domainApplicationModel;
            m_userControlModel             = userControlModel;
		}

		#endregion Constructors 

        #region Methods (29) 

        // Public Methods (2) 

        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <param name="result"> </param>
        /// <remarks>
        /// This method is only used for recursive insert calls. It will not effect external calls of Insert().
        /// </remarks>
        //-----------------------------------------------------------------------------------------
        public void SetGroupCollisionDoForAll(DialogResult result)
        {
            // PreInsert sets this back to None, so a value stored here only affects the collisions
            // still ahead in the insert that is running. InsertChild receives the answer by value,
            // so a setter like this is the way an answer can outlast a single collision.
            m_groupCollisionDoForAll = result;
        }
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <param name="result"> </param>
        /// <remarks>
        /// This method is only used for recursive insert calls. It will not effect external calls of Insert().
        /// </remarks>
        //-----------------------------------------------------------------------------------------
        public void SetDefinitionCollisionDoForAll(System.Windows.Forms.DialogResult result)
        {
            // Same rule as the group setter, but annotation and color coding definitions share
            // this one remembered answer.
            m_definitionCollisionDoForAll = result;
        }

        // Protected Methods (18) 

        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method performs some initial checks and ops the needed steps to properly do the insert.
        /// </para>
        /// <para>
        /// This method passes its parameters to several initialization steps which must occur prior to <see cref="DoInsert(List{ElementSymbologyChild}, SymbologyDefinitionsManager)"/>.
        /// </para>
        /// <para>
        /// This method also takes care of the user notifications that are stacked during an insert, since they are no longer needed.
        /// </para>
        /// </remarks>
        //-----------------------------------------------------------------------------------------
        protected void Insert(List<ElementSymbologyChild> children, SymbologyDefinitionsManager symbologyDefs, Dictionary<int, string> selectionSets, bool crossProject)
        {
            // The order matters. PreInsert builds the selection set map that PreInsertChild reads
            // during DoInsert, and it suspends the redraw that PostInsert resumes. If DoInsert
            // stops because the user cancelled, the children inserted before that stay in place
            // and PostInsert still runs.
            PreInsert(symbologyDefs, selectionSets, crossProject);
            DoInsert(children, symbologyDefs);
            PostInsert();
        }
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method performs some initial checks and ops the needed steps to properly do the insert.
        /// </para>
        /// <para>
        /// This method passes its parameters to several initialization steps which must occur prior to <see cref="DoInsert(List{ElementSymbologyChild}, SymbologyDefinitionsManager)"/>.
        /// </para>
        /// <para>
        /// This method also takes care of the user notifications that are stacked during an insert, since they are not longer needed.
        /// </para>
        /// </remarks>
        //-----------------------------------------------------------------------------------------
        protected void Insert(List<ElementSymbologyChild> children, SymbologyDefinitionsManager symbologyDefs, Dictionary<int, string> selectionSets, bool crossProject, ElementSymbologyTreeNodeModel parent)
        {
            PreInsert(symbologyDefs, selectionSets, crossProject);
            // Inserts everything under the given parent node instead of grouping by element type.
            // A cancel ends the recursive walk, but its result is not reported here, and
            // PostInsert still runs.
            DoInsert(children, symbologyDefs, parent);
            PostInsert();
        }
	    //*****************************************************************************************
	    /// <summary>
	    /// 
	    /// </summary>
	    /// <remarks>
	    /// This method can be overridden to support the rare need to perform certain initialization operations prior to an insert.
	    /// </remarks>
	    //-----------------------------------------------------------------------------------------
        protected virtual void PreInsert(SymbologyDefinitionsManager incomingSymbDefs, Dictionary<int, string> selectionSets, bool crossProject)
        {
            // Collision answers from an earlier insert must not carry over, so every insert starts
            // by asking again.
            m_definitionCollisionDoForAll = DialogResult.None;
            m_groupCollisionDoForAll      = DialogResult.None;
            m_userNotificationReset       = true;

            // SetSymbologyDefinitionIDs is an empty hook in this class; overriding classes can
            // adjust the incoming definitions before any child is processed.
            SetSymbologyDefinitionIDs(incomingSymbDefs);
            GenerateOldToNewSelectionSetIDsMap(selectionSets, crossProject);
            m_userControlModel.SuspendRedraw();
        }
	    //*****************************************************************************************
	    /// <summary>
	    /// 
	    /// </summary>
	    //-----------------------------------------------------------------------------------------
        protected virtual void SetSymbologyDefinitionIDs(SymbologyDefinitionsManager incomingSymbDefs)
        {
        }

	    //*****************************************************************************************
	    /// <summary>
	    /// 
	    /// </summary>
	    /// <param name="oldID">The id of the element symbology child as of being incoming</param>
	    /// <remarks>
	    /// If the <see cref="ElementSymbology"/> was a very minimal object before this clean house, it's definition data may not yet exists for all 
	    /// definitions.  This method will add data for whatever definitions are missing the data.
	    /// </remarks>
	    //-----------------------------------------------------------------------------------------
        protected void SetSymbologyDefinitionData(ElementSymbology elementSymbology, int oldID, SymbologyDefinitionsManager incomingSymbDefs)
        {
            // Gives the element data for every definition of the current project. Incoming data is
            // looked up through the incoming definition with the same ID, and by oldID, because
            // the element's ID may differ from the one it had in the incoming source by the time
            // this runs.
            foreach (SymbologyDefinition selfSymbologyDefinition in this.SymbologyDefinitionsManager.Elements())
            {
                SymbologyDefinition incomingDefinition = incomingSymbDefs.GetSymbologyDefinition(selfSymbologyDefinition.ID);

                // This definition is unknown to the incoming source: data the element already has
                // is kept, and otherwise fresh data is added with the three flags passed as false.
                if (incomingDefinition == null)
                {
                    if (elementSymbology.GetSymbologyDefinitionData(selfSymbologyDefinition) == null)
                    {
                        elementSymbology.AddSymbologyDefinitionDataToSymbologyDefinition(selfSymbologyDefinition, false, false, false);
                    }
                }
                else if (elementSymbology is ElementSymbologyChild)
                {
                    // For a child, missing incoming data is handled like a missing definition:
                    // fresh data is added and the child moves on to the next definition.
                    SymbologyDefinitionDataBase incomingDefData = elementSymbology.GetSymbologyDefinitionData(incomingDefinition, oldID);
                    if (incomingDefData == null)
                    {
                        elementSymbology.AddSymbologyDefinitionDataToSymbologyDefinition(selfSymbologyDefinition, false, false, false);
                        continue;
                    }
                    ElementSymbologyChild child = (ElementSymbologyChild)elementSymbology;

                    SymbologyDefinitionDataBase parentData = null;
                    // The parent's data is read from the current project's definition using the
                    // child's ParentElementType and ParentElementID. DoInsert has already pointed
                    // these at the inserted parent, because the tree is walked parent-first.
                    // Annotation, color coding and root parent types match no case and leave
                    // parentData null.
                    switch (child.ParentElementType)
                    {
                        case GroupNodeTypeId:
                            parentData = selfSymbologyDefinition.GetGroupData(child.ParentElementID);
                            break;
                        case LinkElementTypeNodeTypeId:
                            parentData = selfSymbologyDefinition.GetLinkElementTypeData(child.ParentElementID);
                            break;
                        case NodeElementTypeNodeTypeId:
                            parentData = selfSymbologyDefinition.GetNodeElementTypeData(child.ParentElementID);
                            break;
                        case PolygonElementTypeNodeTypeId:
                            parentData = selfSymbologyDefinition.GetPolygonElementTypeData(child.ParentElementID);
                            break;
                    }

                    // A child is active only if it is visible and its parent is active. For
                    // example, incoming Visible true with parent Active false gives Active false.
                    // Without parent data, the incoming Active value is kept.
                    if (parentData != null)
                        incomingDefData.Active = incomingDefData.Visible && parentData.Active;

                    // The adjusted incoming data is attached under the current project's
                    // definition, not the incoming one.
                    elementSymbology.SetSymbologyDefinitionData(selfSymbologyDefinition, incomingDefData);
                }
                else
                {
                    // Elements that are not children take the incoming data unchanged, with no
                    // parent-based adjustment of Active.
                    SymbologyDefinitionDataBase incomingData = elementSymbology.GetSymbologyDefinitionData(incomingDefinition, oldID);

                    if (incomingData != null)
                        elementSymbology.SetSymbologyDefinitionData(selfSymbologyDefinition, incomingData);
                    else
                        elementSymbology.AddSymbologyDefinitionDataToSymbologyDefinition(selfSymbologyDefinition, false, false, false);
                }
            }
        }
	    //*****************************************************************************************
	    /// <summary>
	    /// 
	    /// </summary>
	    /// <remarks>
	    /// Creates a unique label by appending a number if needed.
	    /// </remarks>
	    //-----------------------------------------------------------------------------------------
        protected string UniqueLabel(List<String> labels, string oldLabel)
        {
            // Appends " - 2", " - 3" and so on to oldLabel until no label in the list matches.
            // With labels A and A - 2 and oldLabel A, the first pass gives A - 2, the second gives
            // A - 3, and the third finds no match and returns A - 3. The suffix always goes onto
            // oldLabel and is never stacked; an empty list returns oldLabel unchanged.
            String currString = oldLabel;
            int i = 2;
            bool newNumberCreated;
            do
            {
                newNumberCreated = false;
                foreach (String s in labels)
                {
                    if (s == currString)
                    {
                        currString = oldLabel + " - " + i.ToString();
                        i++;
                        newNumberCreated = true;
                        // The scan restarts from the first label, since the new candidate may
                        // equal a label that was already passed.
                        break;
                    }
                }
            } while (newNumberCreated);

            return currString;
        }

        #region Temporary until selection sets are inserted via export/import

        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        //-----------------------------------------------------------------------------------------
	    protected IDomainDataSetType GetDomainDataSetType()
        {
            // Read through the current project on each call, so it reflects whichever project is
            // open at the time.
            return MappingProject.DomainDataSet.DomainDataSetType();
        }

        #endregion

        #region Symbology Definition File Support

        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <param name="astream"> </param>
        //-----------------------------------------------------------------------------------------
        protected void WriteSelectionSets(XmlStorageWriteStream astream)
        {
            // Writes one SelectionSets element with a Count attribute, and one SelectionSet child
            // with ID and Label for each selection set of the current project. ReadSelectionSets
            // reads back exactly this layout.
            Dictionary<int, string> selectionSetIDsToLabels = GetSelectionSetIDsToLabels();
            astream.WriteStartElement("SelectionSets");
            astream.WriteAttribute("Count", selectionSetIDsToLabels.Count);
            foreach (KeyValuePair<int, string> pair in selectionSetIDsToLabels)
            {
                astream.WriteStartElement("SelectionSet");
                astream.WriteAttribute("ID", pair.Key);
                astream.WriteAttribute("Label", pair.Value);
                astream.WriteEndElement();
            }
            astream.WriteEndElement();
        }
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <param name="astream"> </param>
        //-----------------------------------------------------------------------------------------
        protected Dictionary<int, string> ReadSelectionSets(XmlStorageReadStream astream)
        {
            // The search starts at the next content node, so the reader must be positioned before
            // the SelectionSets element; any nodes in between are skipped.
            astream.NextContentNode();
            while (astream.Name != "SelectionSets")
                astream.NextContentNode();

            // Count drives the loop: exactly that many following content nodes are read as ID and
            // Label pairs, and a repeated ID makes Dictionary.Add throw.
            int count = astream.ReadIntAttribute("Count");
            Dictionary<int, string> selSetsToLabels = new Dictionary<int, string>(count);
            for (int i = 0; i < count; i++)
            {
                astream.NextContentNode();
                int id = astream.ReadIntAttribute("ID");
                string label = astream.ReadStringAttribute("Label");
                selSetsToLabels.Add(id, label);
            }
            // The reader advances once more only when children were read; with a Count of zero it
            // stays on the SelectionSets node.
            if (count > 0)
                astream.NextContentNode();
            return selSetsToLabels;
        }

        #endregion

        #endregion Methods 

        #region Properties (10) 

        // Protected Properties (10) 

        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        //-----------------------------------------------------------------------------------------
        protected IMappingProject MappingProject
		{
			get
			{
                // Assumes the current project implements IMappingProject; the cast throws
                // otherwise. Each manager property below goes through this, so it refers to the
                // project that is open when it is read.
                return ( IMappingProject )m_domainApplicationModel.ProjectManager.CurrentProject;
			}
		}
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        //-----------------------------------------------------------------------------------------
        protected ElementSymbologyUserControlModel UserControlModel
        {
            get 
            {
                return m_userControlModel;
            }
        }
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        //-----------------------------------------------------------------------------------------
        protected ElementSymbologyTreeEditorModel TreeEditorModel
        {
            get
            {
                // Taken from the user control model on each access, not stored separately.
                return m_userControlModel.TreeEditorModel;
            }
        }
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        //-----------------------------------------------------------------------------------------
        protected ElementSymbologyManagerCollection ManagerCollection
		{
			get
			{
				return MappingProject.ElementSymbologyManagerCollection;
			}
		}
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        //-----------------------------------------------------------------------------------------
        protected ElementSymbologyNodeElementTypeManager NodeManager
		{
			get
			{
				return MappingProject.ElementSymbologyManagerCollection.ElementSymbologyNodeElementTypeManager;
			}
		}
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        //-----------------------------------------------------------------------------------------
        protected ElementSymbologyLinkElementTypeManager LinkManager
		{
			get 
			{
				return MappingProject.ElementSymbologyManagerCollection.ElementSymbologyLinkElementTypeManager;
			}
		}
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        //-----------------------------------------------------------------------------------------
        protected ElementSymbologyPolygonElementTypeManager PolygonManager
		{
			get 
			{
				return MappingProject.ElementSymbologyManagerCollection.ElementSymbologyPolygonElementTypeManager;
			}
		}
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        //-----------------------------------------------------------------------------------------
        protected ElementSymbologyGroupManager GroupManager
		{
			get 
			{
				return MappingProject.ElementSymbologyManagerCollection.ElementSymbologyGroupManager;
			}
		}
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        //-----------------------------------------------------------------------------------------
        protected ElementSymbologyAnnotationDefinitionManager AnnotationManager
		{
			get 
			{
				return MappingProject.ElementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager;
			}
		}
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        //-----------------------------------------------------------------------------------------
        protected ElementSymbologyColorCodingDefinitionManager ColorCodingManager
		{
			get 
			{
				return MappingProject.ElementSymbologyManagerCollection.ElementSymbologyColorCodingDefinitionManager;
			}
		}
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        //-----------------------------------------------------------------------------------------
        protected SymbologyDefinitionsManager SymbologyDefinitionsManager
		{
			get 
			{
				// The current project's definitions. SetSymbologyDefinitionData iterates these,
				// while the manager passed to Insert describes the incoming source.
				return MappingProject.ElementSymbologyManagerCollection.SymbologyDefinitionsManager;
			}
		}

		#endregion Properties 

        #region Other (4 nested)
        
	    //*****************************************************************************************
	    /// <summary>
	    /// 
	    /// </summary>
	    /// <remarks>
	    /// <para>
	    /// Before an <see cref="ElementSymbologyChild"/> can be inserted, some information needs to corrected to match the project environment.
	    /// </para>
	    /// <para>
	    /// <see cref="PreInsertChild"/> handles this for all ElementSymbologyChilds.
	    /// </para>
	    /// </remarks>
	    //-----------------------------------------------------------------------------------------
        private void PreInsertChild(ElementSymbologyChild child)
        {
            // Selection sets are remapped first; this only affects children that are
            // ElementSymbologyDefinition.
            SetSelectedElements(child);

            // An inserted color coding definition starts without a legend: the legend ID becomes
            // -1 and both created flags are cleared, so no legend state from the source is carried
            // into the project.
            if ((child is ElementSymbologyColorCodingDefinition))
            {
                ElementSymbologyColorCodingDefinition cc = (ElementSymbologyColorCodingDefinition)child;

                cc.ColorCodingLegendID              = -1;
                cc.CreatedColorCodingLegend         = false;
                cc.CreatedColorCodingLegendViewer   = false;
            }
        }
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        //-----------------------------------------------------------------------------------------
        private Dictionary<int, string> GetSelectionSetIDsToLabels()
        {
            // Builds a fresh snapshot mapping ID to label for the current project's selection
            // sets. It is used both when writing to a file and when matching incoming sets.
            ISelectionSetManager selectionSetManager = MappingProject.DomainDataSet.SelectionSetManager;

            Dictionary<int, string> dictionary = new Dictionary<int, string>( selectionSetManager.Count );
            
            foreach ( int id in selectionSetManager.ElementIDs() )
            {
                dictionary.Add( id, selectionSetManager.Element( id ).Label );
            }

            return dictionary;
        }
	    //*****************************************************************************************
	    /// <summary>
	    /// 
	    /// </summary>
	    /// <remarks>
	    /// <para>
	    /// The SelectionSet of an <see cref="ElementSymbologyDefinition"/> object which is to be inserted, can refer to
	    /// that object in it's origin environment.  Since the ids/managers do not match in the current project environment, the SelectionSet
	    /// value will need to be changed to the corresonding SelectionSet in the current environment.
	    /// </para>
	    /// <para>
	    /// <see cref="SetSelectedElements"/> takes care of sync'ing this information to the project environment for a <see cref="ElementSymbologyDefinition"/>.
	    /// </para>
	    /// </remarks>
	    //-----------------------------------------------------------------------------------------
        private void SetSelectedElements(ElementSymbologyChild child)
        {
            if (child is ElementSymbologyDefinition)
            {
                ElementSymbologyDefinition definition = (ElementSymbologyDefinition)child;
                // An ID with no match in the current project becomes -1. RepopulateSelectedIDs
                // runs after the new ID is stored, so it sees the remapped selection set.
                definition.SelectionSet = GetNewSelectionSetId(definition.SelectionSet);
                definition.RepopulateSelectedIDs(m_domainApplicationModel);
            }
        }
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <param name="oldid"></param>
        /// <returns></returns>
        //-----------------------------------------------------------------------------------------
        private int GetNewSelectionSetId(int oldid)
        {
            int newid;
            // Any ID missing from the map, including one the incoming source never listed, gives
            // -1. PreInsert must have built the map first.
            if (m_oldToNewSelectionSetIDs.TryGetValue(oldid, out newid))
                return newid;
            return -1;
        }
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <param name="crossProject"> </param>
        //-----------------------------------------------------------------------------------------
        private void GenerateOldToNewSelectionSetIDsMap(Dictionary<int, string> incoming, bool crossProject)
        {
            // Across projects, IDs are not comparable, so sets are matched by label; within one
            // project, an ID is kept if that set still exists. Example: incoming set 3 is labelled
            // Pumps and current set 7 is labelled Pumps. Across projects, 3 maps to 7; within the
            // project, 3 maps to -1 unless set 3 still exists.
            Dictionary<int, string> currentSels = GetSelectionSetIDsToLabels();

            m_oldToNewSelectionSetIDs = new Dictionary<int, int>(incoming.Count);

            if (crossProject)
            {
                foreach (KeyValuePair<int, string> kvp in incoming)
                {
                    int oldid     = kvp.Key;
                    string oldlbl = kvp.Value;
                    int newid     = -1;
                    
                    foreach (KeyValuePair<int, string> kvpCurrent in currentSels)
                    {
                        // The comparison is exact and case-sensitive. If several current sets
                        // share the label, the first one met in dictionary order wins, and no
                        // match leaves -1.
                        if (oldlbl == kvpCurrent.Value)
                        {
                            newid = kvpCurrent.Key;
                            break;
                        }
                    }

                    m_oldToNewSelectionSetIDs.Add(oldid, newid);
                }
            }
            else
            {
                foreach (int oldid in incoming.Keys)
                {
                    int newid = currentSels.ContainsKey(oldid) ? oldid : -1;
                    m_oldToNewSelectionSetIDs.Add(oldid, newid);
                }
            }
        }

        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        //-----------------------------------------------------------------------------------------
        private ElementSymbologyTree GenerateExistingTree()
        {
            // Gathers the elements of all six managers into one list, so
            // ElementSymbologyTree.Create can link children to groups and element types across
            // managers. A child whose parent is not found becomes a root of that tree.
            ElementListManagerElementCollection annotations = AnnotationManager.Elements();
            ElementListManagerElementCollection colorcodings = ColorCodingManager.Elements();
            ElementListManagerElementCollection groups = GroupManager.Elements();
            ElementListManagerElementCollection links = LinkManager.Elements();
            ElementListManagerElementCollection nodes = NodeManager.Elements();
            ElementListManagerElementCollection polygons = PolygonManager.Elements();

            List<ElementSymbology> centralList = new List<ElementSymbology>( annotations.Count + colorcodings.Count + 
                groups.Count + links.Count + nodes.Count + polygons.Count );
            foreach (IElementListManagerElement element in annotations)
            {
                ElementSymbology es = (ElementSymbology)element;

                centralList.Add( es );
            }
            foreach (IElementListManagerElement element in colorcodings)
            {
                ElementSymbology es = (ElementSymbology)element;

                centralList.Add( es );
            }
            foreach (IElementListManagerElement element in groups)
            {
                ElementSymbology es = (ElementSymbology)element;

                centralList.Add( es );
            }
            foreach (IElementListManagerElement element in links)
            {
                ElementSymbology es = (ElementSymbology)element;

                centralList.Add( es );
            }
            foreach (IElementListManagerElement element in nodes)
            {
                ElementSymbology es = (ElementSymbology)element;

                centralList.Add( es );
            }
            foreach (IElementListManagerElement element in polygons)
            {
                ElementSymbology es = (ElementSymbology)element;

                centralList.Add( es );
            }

            return ElementSymbologyTree.Create(centralList);
        }
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <param name="children"> </param>
        /// <param name="symbologyDefs"> </param>
        //-----------------------------------------------------------------------------------------
        private void DoInsert(List<ElementSymbologyChild> children, SymbologyDefinitionsManager symbologyDefs)
        {
            // Children are grouped by ElementTypeID, because each group is inserted under the tree
            // editor root node for its own element type.
            Dictionary<int, List<ElementSymbologyChild>> elementTypeIDToList = new Dictionary<int, List<ElementSymbologyChild>>();
            foreach (ElementSymbologyChild child in children)
            {
                if (!elementTypeIDToList.ContainsKey(child.ElementTypeID))
                    elementTypeIDToList.Add(child.ElementTypeID, new List<ElementSymbologyChild>());
                elementTypeIDToList[child.ElementTypeID].Add(child);
            }

            foreach (KeyValuePair<int, List<ElementSymbologyChild>> pair in elementTypeIDToList)
            {
                // The existing tree is rebuilt for each group, so it includes elements added by
                // earlier groups. A false result means the user cancelled, and the remaining
                // groups are skipped. An ElementTypeID without a root node makes
                // GetElementTypeTreeNodeModel throw.
                if (!DoInsert(pair.Value, symbologyDefs, GetElementTypeTreeNodeModel(pair.Key), GenerateExistingTree()))
                    return;
            }
        }
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <param name="children"> </param>
        /// <param name="symbologyDefs"> </param>
        /// <param name="parent"> </param>
        /// <remarks>
        /// Recursive version of <see cref="DoInsert(List{ElementSymbologyChild}, SymbologyDefinitionsManager)"/>.
        /// </remarks>
        //-----------------------------------------------------------------------------------------
        private void DoInsert(List<ElementSymbologyChild> children, SymbologyDefinitionsManager symbologyDefs, ElementSymbologyTreeNodeModel parent)
        {
            // The cancel result is dropped here; only the grouped overload stops on it.
            DoInsert(children, symbologyDefs, parent, GenerateExistingTree());
        }
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <param name="children"> </param>
        /// <param name="symbologyDefs"> </param>
        /// <param name="parent"> </param>
        /// <param name="existingElementTree"> </param>
        //-----------------------------------------------------------------------------------------
        private bool DoInsert(List<ElementSymbologyChild> children, SymbologyDefinitionsManager symbologyDefs, ElementSymbologyTreeNodeModel parent, ElementSymbologyTree existingElementTree)
        {
            // Builds a tree of the incoming children only; the top-level ones are those whose
            // parent is not among them.
            ElementSymbologyTree insertedElementTree = ElementSymbologyTree.Create( children );

            // Every top-level incoming child is re-parented onto the target node, and the target's
            // type and ID are written into the child's parent fields. An incoming element that
            // shares the target's identifier is given a new ID first.
            insertedElementTree.SubstituteRootNode( parent.ElementSymbology, symbologyDefs );

            // Siblings are ordered by each child's Index, so they are processed and appended in
            // their source order.
            insertedElementTree.Sort( delegate( ElementSymbology first, ElementSymbology second )
                {
                    return ((ElementSymbologyChild)first).Index.CompareTo( ((ElementSymbologyChild)second).Index );
                } );

            // Every incoming element, nested ones included, takes the target's element type.
            foreach (ElementSymbology elem in insertedElementTree.GetAllNodes())
                elem.ElementTypeID = parent.ElementSymbology.ElementTypeID;

            // GetDescendants yields parents before their children, and this loop relies on that: a
            // group is inserted and its children's ParentElementID updated before those children
            // are reached. The enumeration is lazy, but only existingElementTree gains nodes
            // inside the loop, so the tree being walked keeps its shape.
            foreach (ElementSymbology elem in insertedElementTree.GetDescendants(parent.ElementSymbology))
            {
                if (elem is ElementSymbologyChild)
                {
                    ElementSymbologyChild child = (ElementSymbologyChild)elem;
                    PreInsertChild(child); //This encapsulates any PreInserts methods which are common to most ElementSymbologyChild subclasses.

                    ElementSymbologyChildManager manager;
                    DialogResult collisionDoForAll;
                    // Groups and definitions use separate remembered collision answers; any other
                    // child type ends the insert with an exception.
                    if (child is ElementSymbologyGroup)
                    {
                        manager = GroupManager;
                        collisionDoForAll = m_groupCollisionDoForAll;
                    }
                    else if (child is ElementSymbologyAnnotationDefinition)
                    {
                        manager = AnnotationManager;
                        collisionDoForAll = m_definitionCollisionDoForAll;
                    }
                    else if (child is ElementSymbologyColorCodingDefinition)
                    {
                        manager = ColorCodingManager;
                        collisionDoForAll = m_definitionCollisionDoForAll;
                    }
                    else
                        throw new ApplicationException("Invalid element symbology child (not annotation, color coding, or group).");

                    // Captured before InsertChild, because the child it reports can have a
                    // different ID, for example the existing sibling kept on No. PostInsertChild
                    // needs the old ID to find the incoming definition data.
                    int oldID = child.ID;

                    // Read from the incoming tree before inserting. These are the same child
                    // objects this loop reaches later, so setting their ParentElementID here
                    // redirects them.
                    List<ElementSymbologyChild> originalChildrenLinks = insertedElementTree.GetChildren( child );
                    // A ParentElementID of -1 is written by this loop when a parent group was not
                    // inserted. Such a child is skipped and passes -1 on to its own children, so
                    // an ignored group drops its whole subtree.
                    if (child.ParentElementID == -1)
                    {
                        foreach (ElementSymbologyChild originalChildLink in originalChildrenLinks)
                            originalChildLink.ParentElementID = -1; //Do not use child.ID.
                    }
                    else
                    {
                        ElementSymbologyChild inserted;
                        // InsertChild returns false only on Cancel; whatever was inserted before
                        // that stays.
                        if (!InsertChild(manager, child, existingElementTree, collisionDoForAll, symbologyDefs, out inserted))
                            return false; //Insert was canceled.

                        //if null, inserted was not inserted.
                        if (child is ElementSymbologyGroup)
                        {
                            // A group's children follow what InsertChild settled on: the new
                            // group, the existing group kept on No (so they merge into it), or -1
                            // when the group was ignored.
                            foreach (ElementSymbologyChild originalChildLink in originalChildrenLinks)
                                originalChildLink.ParentElementID = inserted == null ? -1 : inserted.ID;
                        }

                        // PostInsertChild runs for added, replaced and kept children alike, but
                        // not for ignored ones.
                        if (inserted != null)
                            PostInsertChild(inserted, oldID, symbologyDefs);
                    }
                }
            }

            return true;
        }
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method performs some dirty cleanup that may or may no be appropriate for an insert's success. This handles
        /// user notification about errors that need to be communicated, and resumes redrawing of the ETV.
        /// </para>
        /// <para>
        /// Most notably this displays one warning at the end of insert if any warnings were stacked
        /// in the <see cref="UserNotificationManager"/>.
        /// </para>
        /// </remarks>
        //-----------------------------------------------------------------------------------------
        private void PostInsert()
        {
            // Undoes the SuspendRedraw from PreInsert.
            m_userControlModel.ResumeRedraw();

            // False means at least one notification was pushed during this insert. The user then
            // gets one summary warning instead of one per item, and the change is announced on the
            // event channel when an application model is present.
            if (!m_userNotificationReset)
            {
                MessageBoxLibrary.ShowWarning(TextManager.Current[ "ElementSymbologyInsertFieldError" ],
                                                                TextManager.Current[ "ElementSymbologyUserControlProxyLabel" ]);
                if (m_domainApplicationModel != null)
                    m_domainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ElementSymbologyChildrenCommitted);
            }
        }


        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <param name="elementTypeID"> </param>
        /// <returns></returns>
        //-----------------------------------------------------------------------------------------
        private ElementSymbologyTreeNodeModel GetElementTypeTreeNodeModel(int elementTypeID)
        {
            // A linear search over the editor's root nodes; the first root whose element has the
            // requested ElementTypeID becomes the target. Each root is cast to
            // ElementSymbologyTreeNodeModel, so a root of another kind throws.
            ITreeNodeModel[] roots = m_userControlModel.TreeEditorModel.GetRootTreeNodeModels();
            foreach (ITreeNodeModel root in roots)
            {
                ElementSymbologyTreeNodeModel model = (ElementSymbologyTreeNodeModel)root;
                if (elementTypeID == model.ElementSymbology.ElementTypeID )
                    return model;
            }
            throw new ArgumentException(elementTypeID + " is an invalid ElementTypeID.");
        }
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="childToInsert"></param>
        /// <param name="existingElementTree"></param>
        /// <param name="insertedChild"></param>
        /// <returns>
        /// False if the insert was canceled.
        /// </returns>
        //-----------------------------------------------------------------------------------------
        private bool InsertChild(ElementSymbologyChildManager manager, ElementSymbologyChild childToInsert, ElementSymbologyTree existingElementTree, DialogResult collisionDoForAll, 
                                                                                SymbologyDefinitionsManager incomingSymbologyDefs, out ElementSymbologyChild insertedChild)
        {
            // Siblings come from the existing tree, found through the incoming child's own
            // ParentElementType and ParentElementID, because the child itself is not in that tree
            // yet.
            IList<ElementSymbologyChild> siblings = existingElementTree.GetChildren( existingElementTree.GetIndirectParent(childToInsert) );

            int oldId = childToInsert.ID;
            foreach (ElementSymbologyChild child in siblings)
            {
                // Only the first colliding sibling is handled, since every branch below either
                // returns or breaks.
                if (childToInsert.CollidesWith(child))
                {
                    string label = null;
                    // Without a remembered answer the user is asked, and the proposed unique label
                    // is computed first so the dialog can offer it. The dialog's result decides
                    // this collision; assigning it to this local copy does not change the
                    // remembered field.
                    if (collisionDoForAll == DialogResult.None)
                    {
                        label = UniqueChildLabel( siblings, childToInsert );
                        Form form;
                        if (childToInsert is ElementSymbologyGroup)
                            form = new InsertElementSymbologyFolderForm(this, child.Label, existingElementTree.GetPath(child), label);
                        else
                            form = new InsertElementSymbologyForm(MappingProject, this, existingElementTree.GetPath(child), child, childToInsert, label);

                        collisionDoForAll = form.ShowDialog();
                    }

                    // Yes replaces the existing sibling with the incoming child in the manager,
                    // then calls InitializeFrom with the replaced element. The existing tree
                    // itself is not changed.
                    if (collisionDoForAll == DialogResult.Yes)
                    {
                        manager.Replace(child, childToInsert);
                        childToInsert.InitializeFrom(child);
                        
                        OnInsertChild(childToInsert, child, true);

                        insertedChild = childToInsert;
                        return true;
                    }
                    else if (collisionDoForAll == DialogResult.No)
                    {
                        // No keeps the existing sibling and reports it as the inserted child, so
                        // the incoming children of a group merge into the existing group.
                        insertedChild = child;
                        return true;
                    }
                    else if (collisionDoForAll == DialogResult.OK)
                    {
                        // OK renames the incoming child, reusing the label computed before the
                        // dialog or computing it now, and then leaves the loop for the normal add
                        // below. Example: same-type siblings labelled Roads and Roads - 2 give
                        // Roads - 3.
                        if (label == null)
                            label = UniqueChildLabel(siblings, childToInsert);

                        childToInsert.Label = label;
                        //if there are more they will still have the same label. This is pretty unlikely and is not supported.
                        // No breaking, the inserted element with the errant label will just be inserted with the same label.
                        break;
                    }
                    else if (collisionDoForAll == DialogResult.Ignore)
                    {
                        // Ignore skips this child without cancelling. A null result makes DoInsert
                        // skip PostInsertChild and, for a group, its whole subtree.
                        insertedChild = null;
                        return true;
                    }
                    else if (collisionDoForAll == DialogResult.Cancel)
                    {
                        // Cancel stops the walk, and in the grouped overload also the remaining
                        // element-type groups.
                        insertedChild = null;
                        return false;
                    }
                    else
                        throw new ArgumentException("Invalid MessageHandlerResult.");
                }
            }

            // New children are appended at the end: with three existing siblings the index becomes
            // 3. The child goes into the manager before the tree, and the tree keys it by its ID
            // at that moment, so later incoming children that carry this ID as parent find it.
            childToInsert.Index = siblings.Count;
            manager.Add(childToInsert);
            existingElementTree.Add( childToInsert );

            OnInsertChild(childToInsert, null, false);

            insertedChild = childToInsert;
            return true;
        }
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <param name="siblings"></param>
        /// <param name="newChild"></param>
        /// <returns></returns>
        //-----------------------------------------------------------------------------------------
        private string UniqueChildLabel(IList<ElementSymbologyChild> siblings, ElementSymbologyChild newChild)
        {
            // Only siblings of exactly the same runtime type count, so a group and a definition
            // may share a label.
            List<string> labels = new List<string>(siblings.Count);
            Type newChildType = newChild.GetType();
            foreach(ElementSymbologyChild sibling in siblings)
            {
                if (sibling.GetType() == newChildType)
                {
                    labels.Add( sibling.Label );
                }
            }
            return UniqueLabel( labels, newChild.Label );
        }
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <param name="insertedChild"></param>
        /// <param name="oldChild"></param>
        /// <param name="wasReplaced"></param>
        //-----------------------------------------------------------------------------------------
        protected virtual void OnInsertChild( ElementSymbologyChild insertedChild, ElementSymbologyChild oldChild, bool wasReplaced )
        {
        }
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <param name="insertedChild"></param>
        /// <param name="oldID"></param>
        /// <param name="incomingSymbDefs"> </param>
        /// <remarks>
        /// <para>
        /// This method will update the annotation/color coding and view's properties to match the new state of the 
        /// inserted child.
        /// </para>
        /// <para>
        /// The method will push a user notification in the case that the annotation/color coding could not update 
        /// it's properties to match the project's current state.</para>
        /// </remarks>
        //-----------------------------------------------------------------------------------------
        protected virtual void PostInsertChild( ElementSymbologyChild insertedChild, int oldID, SymbologyDefinitionsManager incomingSymbDefs )
        {
            // Definition data is settled first, using oldID to find the incoming data, and
            // validity is checked afterwards.
            SetSymbologyDefinitionData(insertedChild, oldID, incomingSymbDefs);

            if (insertedChild is ElementSymbologyAnnotationDefinition)
            {
                ElementSymbologyAnnotationDefinition annotation = (ElementSymbologyAnnotationDefinition)insertedChild;
                
                // An annotation that does not fit the current project gets a <!> prefix on its
                // label and a warning is queued. The prefix is added first, so the message shows
                // the marked label. The annotation is refreshed and shown either way.
                if (!annotation.IsValid(MappingProject))
                {
                    annotation.Label = "<!>" + annotation.Label;
                    PushUserNotification(annotation.ElementTypeID, "ElementSymbologyAnnotationInsertError", 
                                                            MappingProject.DomainDataSet.DomainDataSetType().DomainElementType(annotation.ElementTypeID).Label, 
                                                            annotation.Label);
                }

                m_userControlModel.RefreshAnnotation( annotation );
                m_userControlModel.ShowAnnotation( annotation );
            }
            else if (insertedChild is ElementSymbologyColorCodingDefinition)
            {
                ElementSymbologyColorCodingDefinition definition = (ElementSymbologyColorCodingDefinition)insertedChild;

                // The same check for color coding, which is then refreshed but not explicitly
                // shown.
                if (!definition.IsValid(MappingProject))
                {
                    definition.Label = "<!>" + definition.Label;
                    PushUserNotification(definition.ElementTypeID, "ElementSymbologyColorCodingInsertError", 
                                            MappingProject.DomainDataSet.DomainDataSetType().DomainElementType(definition.ElementTypeID).Label, 
                                            definition.Label);
                }

                m_userControlModel.RefreshColorCoding( definition );
            }
        }
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <param name="errorMessageKey"></param>
        /// <param name="arguments"></param>
        //-----------------------------------------------------------------------------------------
        private void PushUserNotification(int elementTypeId, string errorMessageKey, params object[] arguments)
        {
            // Wraps the message key and its arguments in a warning-level notification tied to the
            // element type.
            StandardUserNotification notification = new StandardUserNotification( elementTypeId,  NotificationLevel.Warning,
                                                                                    errorMessageKey, "ElementSymbologyUserControlProxyLabel",
                                                                                    -1, "", -1, arguments );
            PushUserNotification( notification );
        }
        //*****************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <param name="notification"></param>
        //-----------------------------------------------------------------------------------------
        private void PushUserNotification(IUserNotification notification)
        {
            // The cast assumes the project's notification manager is a UserNotificationManager.
            UserNotificationManager manager = (UserNotificationManager)MappingProject.UserNotificationManager;

            // The first notification of an insert clears whatever the manager held before and
            // turns on duplicate suppression; this also marks the insert for the summary warning
            // in PostInsert.
            if (m_userNotificationReset)
            {
                m_userNotificationReset = false;
                manager.Clear();
                manager.IgnoreDuplicates = true;
            }

            // Each notification is added, committed and refreshed right away rather than batched.
            IList list = new ArrayList( 1 );
            list.Add( notification );
            manager.AddRange( list );
            manager.Commit();
            manager.Refresh();
        }

        #endregion Other 

	    /// <summary>
	    /// A tree over element symbology, keyed by node type and ID and linked through the parent
	    /// type and parent ID that each child carries. DoInsert uses one instance for the incoming
	    /// children and another for the project's existing elements. Elements added later are only
	    /// linked to their own parent; nodes already present that name them as parent are not
	    /// relinked.
	    /// </summary>
	    protected class ElementSymbologyTree
        {
            #region Child Classes

            /// <summary>
            /// Holds one element together with links to its parent and children; Parent stays null
            /// for roots and for elements that were never linked.
            /// </summary>
            private class Node<T> where T : class
            {
                #region Fields (1)

                public readonly T Value;

                #endregion Fields 
                #region Constructors (1)

                public Node( T initial )
                {
                    Value = initial;
                }

                #endregion Constructors

                public Node<T> Parent;
                public readonly List<Node<T>> Children = new List<Node<T>>();
            }

            /// <summary>
            /// Key that pairs a node type code with an element ID, so equal IDs of different node
            /// types stay separate entries. As a struct, it compares field by field through the
            /// default value equality.
            /// </summary>
            [System.Diagnostics.DebuggerDisplay("({NodeTypeId}, {Id})")]
            private struct ElementIdentifier
            {
                public readonly int NodeTypeId;
                public readonly int Id;

                public ElementIdentifier( int nodeTypeId, int id )
                {
                    NodeTypeId = nodeTypeId;
                    Id = id;
                }
            }

            #endregion Child Classes
            #region Fields (2)

            /// <summary>
            /// Every indexed element by identifier; m_rootNodes holds the children whose parent was
            /// not found when they were linked.
            /// </summary>
            private readonly Dictionary<ElementIdentifier, Node<ElementSymbology>> m_elementMap;
            private readonly List<Node<ElementSymbology>> m_rootNodes;

            #endregion Fields 
            #region Constructors (1)

            private ElementSymbologyTree( Dictionary<ElementIdentifier, Node<ElementSymbology>> elementMap, List<Node<ElementSymbology>> rootNodes )
            {
                m_elementMap = elementMap;
                m_rootNodes = rootNodes;
            }

            #endregion Constructors

            public static ElementSymbologyTree Create<TElementSymbology>( IList<TElementSymbology> items ) where TElementSymbology : ElementSymbology
            {
                // Two passes: every element is indexed before any linking, so a child may come
                // before its parent in the list. Duplicate identifiers make Dictionary.Add throw.
                Dictionary<ElementIdentifier, Node<ElementSymbology>> elementMap = new Dictionary<ElementIdentifier, Node<ElementSymbology>>(items.Count);
                List<Node<ElementSymbology>> rootNodes = new List<Node<ElementSymbology>>();

                foreach (TElementSymbology preElem in items)
                {
                    ElementSymbology elem = preElem;
                    // The node type comes from the element's runtime class through GetNodeTypeId,
                    // not from a stored type field.
                    elementMap.Add(GetElementIdentifier(elem), new Node<ElementSymbology>(elem));
                }
                foreach (TElementSymbology preElem in items)
                {
                    ElementSymbology elem = preElem;
                    // Elements that are not ElementSymbologyChild are indexed but never linked and
                    // never become roots.
                    if (elem is ElementSymbologyChild)
                    {
                        ElementSymbologyChild child = (ElementSymbologyChild) elem;
                        ElementIdentifier id = GetElementIdentifier( child );
                        ElementIdentifier parentId = GetParentElementIdentifier( child );
                        // A parent outside the list makes the child a root; DoInsert later hangs
                        // such roots under the target node.
                        if (elementMap.ContainsKey( parentId ))
                        {
                            elementMap[id].Parent = elementMap[parentId];
                            elementMap[parentId].Children.Add( elementMap[id] );
                        }
                        else
                        {
                            rootNodes.Add( elementMap[id] );
                        }
                    }
                }

                return new ElementSymbologyTree( elementMap, rootNodes );
            }

            /// <summary>
            /// Indexes one element and links it to its parent if that parent is already present,
            /// otherwise makes it a root; a duplicate identifier throws.
            /// </summary>
            public void Add( ElementSymbology elem )
            {
                m_elementMap.Add( GetElementIdentifier( elem ), new Node<ElementSymbology>( elem ) );
                if (elem is ElementSymbologyChild)
                {
                    ElementSymbologyChild child = (ElementSymbologyChild) elem;

                    if (!LinkInChildren( child ))
                    {
                        ElementIdentifier id = GetElementIdentifier( child );
                        m_rootNodes.Add( m_elementMap[id] );
                    }
                }
            }
            /// <summary>
            /// Works in two passes like Create, so elements in one batch may be each other's
            /// parents; the sequence is enumerated twice.
            /// </summary>
            public void AddBulk( IEnumerable<ElementSymbology> elements )
            {
                foreach (ElementSymbology elem in elements)
                {
                    m_elementMap.Add( GetElementIdentifier( elem ), new Node<ElementSymbology>( elem ) );
                }
                foreach (ElementSymbology elem in elements)
                {
                    if (elem is ElementSymbologyChild)
                    {
                        ElementSymbologyChild child = (ElementSymbologyChild) elem;

                        if (!LinkInChildren( child ))
                        {
                            ElementIdentifier id = GetElementIdentifier( child );
                            m_rootNodes.Add( m_elementMap[id] );
                        }
                    }
                }
            }
            public void SubstituteRootNode( ElementSymbology newRoot, SymbologyDefinitionsManager symbologyDefs )
            {
                // Makes newRoot the single root, with every current root child hung under it. If
                // an incoming element already uses newRoot's identifier, that element moves to a
                // new ID first so the key is free.
                ElementIdentifier nodeID = GetElementIdentifier( newRoot );
                Node<ElementSymbology> newRootNode = new Node<ElementSymbology>( newRoot );

                if (m_elementMap.ContainsKey( nodeID ))
                {
                    Node<ElementSymbology> bumpedNode = m_elementMap[nodeID];

                    // Workflow for ID conflict with bumpedNode:
                    // Need to remove anything with index of newRoot.ID.
                    // 1.) Remove all definition datas from all definitions, caching (id, def data) dictionary for use if no ID(s) keep root in place, or new def data needs to be added at a new ID.
                    Dictionary<int, SymbologyDefinitionDataBase> oldDataForRootNodes = bumpedNode.Value.RemoveFromAllSymbologyDefinitions( symbologyDefs );
                    // 2.) Get new ID for bumpedNode. Update any children ids. Bumped node is now indexed by new, unique id.
                    while (m_elementMap.ContainsKey( new ElementIdentifier( nodeID.NodeTypeId, bumpedNode.Value.ID ) ))
                    {
                        // Repeats until the bumped element's ID is free for its node type. The
                        // first check always fails, because that ID still equals newRoot's.
                        bumpedNode.Value.AssignNewID();
                    }
                    ElementIdentifier bumpedNodeID = new ElementIdentifier( nodeID.NodeTypeId, bumpedNode.Value.ID );
                    // 3.) Get rid of root node in element tree, and update all of it's children to reflect new parent id (from bumped element). 
                    m_elementMap.Remove( nodeID );
                    // The child nodes stay linked to bumpedNode; only their stored parent IDs
                    // change, so later lookups by parent fields find the moved element.
                    foreach (Node<ElementSymbology> child in bumpedNode.Children)
                    {
                        ((ElementSymbologyChild)child.Value).ParentElementID = bumpedNode.Value.ID;
                    }
                    // Afterwards both keys exist: the bumped element under its new ID and newRoot
                    // under the original identifier.
                    m_elementMap.Add( bumpedNodeID, bumpedNode );
                    m_elementMap.Add( nodeID, newRootNode );
                    // 4.) Add cached def data w/ id of root, on all defintions.  If old root ids were in place, restore their def datas.
                    bumpedNode.Value.RestoreFromAllSymbologyDefinitions( oldDataForRootNodes, symbologyDefs );
                }
                else
                {
                    m_elementMap.Add( nodeID, newRootNode );
                }

                // Each top-level child gets newRoot as its tree parent and as its ParentElementID
                // and ParentElementType. A bumped node that was a root is re-parented too and
                // keeps its new ID.
                foreach (Node<ElementSymbology> rootNode in m_rootNodes)
                {
                    if (rootNode.Value is ElementSymbologyChild)
                    {
                        ElementSymbologyChild child = (ElementSymbologyChild)rootNode.Value;
                        rootNode.Parent = newRootNode;
                        child.ParentElementID = newRoot.ID;
                        child.ParentElementType = GetNodeTypeId( newRoot );
                        newRootNode.Children.Add( rootNode );
                    }
                }
                // The root list is left holding only the new root.
                m_rootNodes.Clear();
                m_rootNodes.Add( newRootNode );
            }

            public void Sort( Comparison<ElementSymbology> comparison )
            {
                // Sorts the children of every indexed node with the given comparison; the root
                // list itself is not reordered. List.Sort is not stable, so children with equal
                // keys may swap.
                foreach (Node<ElementSymbology> node in m_elementMap.Values)
                {
                    node.Children.Sort(
                        delegate( Node<ElementSymbology> first, Node<ElementSymbology> second )
                        {
                            return comparison( first.Value, second.Value );
                        } );
                }
            }

            /// <summary>
            /// Returns a new list, so the tree may gain nodes while the caller iterates it. The
            /// element must be indexed, or the dictionary lookup throws, and each child is cast to
            /// ElementSymbologyChild.
            /// </summary>
            public List<ElementSymbologyChild> GetChildren( ElementSymbology elem )
            {
                return GetChildren( GetElementIdentifier( elem ) );
            }
            public List<ElementSymbologyChild> GetChildren( int nodeTypeId, int id )
            {
                return GetChildren( new ElementIdentifier( nodeTypeId, id ) );
            }
            /// <summary>
            /// Uses the parent fields stored on the element rather than tree links, so it also
            /// works for an element that is not in this tree; returns null when that parent is not
            /// indexed.
            /// </summary>
            public ElementSymbology GetIndirectParent( ElementSymbologyChild elem )
            {
                ElementIdentifier parent = GetParentElementIdentifier( elem );
                if (m_elementMap.ContainsKey( parent ))
                    return m_elementMap[parent].Value;
                else return null;
            }
            /// <summary>
            /// Unlike GetIndirectParent, this follows the tree link and needs the element itself to
            /// be indexed.
            /// </summary>
            public ElementSymbology GetParent( ElementSymbologyChild elem )
            {
                return GetParent( GetElementIdentifier( elem ) );
            }
            public ElementSymbology GetParent( int nodeTypeId, int id )
            {
                return GetParent( new ElementIdentifier( nodeTypeId, id ) );
            }
            public IEnumerable<ElementSymbology> GetDescendants( ElementSymbology elem )
            {
                return GetDescendants( GetElementIdentifier( elem ) );
            }
            public IEnumerable<ElementSymbology> GetDescendants( int nodeTypeId, int id )
            {
                return GetDescendants( new ElementIdentifier( nodeTypeId, id ) );
            }
            public IEnumerable<ElementSymbology> GetRootNodes()
            {
                foreach (Node<ElementSymbology> rootNode in m_rootNodes)
                {
                    yield return rootNode.Value;
                }
            }
            /// <summary>
            /// Yields lazily in dictionary order, so the tree must not gain entries while this is
            /// being enumerated.
            /// </summary>
            public IEnumerable<ElementSymbology> GetAllNodes()
            {
                foreach (Node<ElementSymbology> node in m_elementMap.Values)
                {
                    yield return node.Value;
                }
            }

            /// <summary>
            /// Builds the path of the element's ancestors, without its own label. For a child in
            /// group Roads under element type Link, the result is Link/Roads. The first ancestor
            /// that is not a child ends the walk, and its label is read unconditionally, so such an
            /// ancestor must exist.
            /// </summary>
            public string GetPath( ElementSymbologyChild elementSymbology )
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder(50);
                ElementSymbology parent = GetParent( elementSymbology );
                while (parent is ElementSymbologyChild)
                {
                    sb.Insert( 0, "/" + parent.Label );
                    parent = GetParent( (ElementSymbologyChild)parent );
                }
                sb.Insert( 0, parent.Label );
                return sb.ToString();
            }

            #region Private Methods

            /// <summary>
            /// Returns false when the parent is not indexed, leaving the caller to make the element
            /// a root.
            /// </summary>
            private bool LinkInChildren(ElementSymbologyChild child)
            {
                ElementIdentifier id = GetElementIdentifier( child );
                ElementIdentifier parentId = GetParentElementIdentifier( child );
                if (m_elementMap.ContainsKey( parentId ))
                {
                    m_elementMap[id].Parent = m_elementMap[parentId];
                    m_elementMap[parentId].Children.Add( m_elementMap[id] );
                    return true;
                }
                return false;
            }
            private List<ElementSymbologyChild> GetChildren( ElementIdentifier id )
            {
                List<Node<ElementSymbology>> bareChildren = m_elementMap[id].Children;
                List<ElementSymbologyChild> children = new List<ElementSymbologyChild>( bareChildren.Count );
                foreach (Node<ElementSymbology> bareChild in bareChildren)
                {
                    children.Add( (ElementSymbologyChild)bareChild.Value );
                }
                return children;
            }
            private ElementSymbology GetParent( ElementIdentifier id )
            {
                Node<ElementSymbology> parent = m_elementMap[id].Parent;
                if (parent == null) return null; //The parent of the root node is null.
                return parent.Value;
            }
            /// <summary>
            /// Pre-order walk using an explicit stack, with children pushed in reverse so they pop
            /// in list order. For root children A and B, where A has child A1, it yields A, A1, B.
            /// The start element itself is not yielded.
            /// </summary>
            private IEnumerable<ElementSymbology> GetDescendants( ElementIdentifier id )
            {
                Stack<Node<ElementSymbology>> stack = new Stack<Node<ElementSymbology>>();
                List<Node<ElementSymbology>> initialChildNodes = m_elementMap[id].Children;
                for (int i = initialChildNodes.Count - 1; i >= 0; i--)
                {
                    stack.Push( initialChildNodes[i] );
                }
                while (stack.Count > 0)
                {
                    Node<ElementSymbology> currentNode = stack.Pop();
                    yield return currentNode.Value;
                    for (int i = currentNode.Children.Count - 1; i >= 0; i--)
                    {
                        stack.Push( currentNode.Children[i] );
                    }
                }
            }

            private static ElementIdentifier GetParentElementIdentifier( ElementSymbologyChild child )
            {
                return new ElementIdentifier( child.ParentElementType, child.ParentElementID );
            }
            private static ElementIdentifier GetElementIdentifier( ElementSymbology elem )
            {
                return new ElementIdentifier( GetNodeTypeId(elem), elem.ID );
            }
            /// <summary>
            /// Checks run in this order and the first match wins; any class that matches none maps
            /// to RootNodeTypeId.
            /// </summary>
            private static int GetNodeTypeId( ElementSymbology elem )
            {
                if (elem is ElementSymbologyAnnotationDefinition)
                    return AnnotationNodeTypeId;

                if (elem is ElementSymbologyColorCodingDefinition)
                    return ColorCodingNodeTypeId;
                
                if (elem is ElementSymbologyGroup)
                    return GroupNodeTypeId;
                
                if (elem is ElementSymbologyLinkElementType)
                    return LinkElementTypeNodeTypeId;
                
                if (elem is ElementSymbologyNodeElementType)
                    return NodeElementTypeNodeTypeId;
                
                if (elem is ElementSymbologyPolygonElementType)
                    return PolygonElementTypeNodeTypeId;

                return RootNodeTypeId;
            }

            #endregion Private Methods

        }
	}

}
