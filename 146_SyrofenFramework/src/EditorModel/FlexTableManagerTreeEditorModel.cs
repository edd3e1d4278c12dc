/*
 * Shows the flex table managers of the current project as a tree and handles the tree's edit, add,
 * drop and remove requests. GetRootTreeNodeModels builds the roots once per open project and
 * caches them in m_rootNodes; project open, change and close events clear that cache and raise a
 * Reset change. The Allow methods walk nodes up to their root and check node class, IsEditable and
 * root type. AddElementBasic creates the manager entry and a matching tree node. The Add*FlexTable
 * commands wrap it with the addingFlexTable and cancel flags, so a DisplayFlexTableColumnPicker
 * listener can have the new node removed again. Table editor models come from an untyped provider
 * object through reflection, with the overload chosen by the kind of table.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Reflection;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Framework.EditorModel
{
  /// <summary>
  /// Node Type values are FlexTableTreeNodeType numbers and root Identifier values are
  /// FlexTableType numbers. Most methods cast nodes to FlexTableTreeNodeModelBase, so they expect
  /// only nodes built by this model.
  /// </summary>
  public class FlexTableManagerTreeEditorModel : TreeEditorModelBase
  {
    #region Constants

    /// <summary>
    /// Kind of root node, stored as the root's Identifier and found again by walking up
    /// ParentTreeNodeModel. Shared and Project are the only root types that cross-root drops copy
    /// into.
    /// </summary>
    public enum FlexTableType
    {
      Shared = 1,
      Project = 2,
      FactoryDefined = 3,
      Attribute = 4,
      // The GIS ids table of the drawing window (part 141), whose table type is no element type.
      IDTable = -1441
    }

    /// <summary>
    /// Passed as atype to AddElementBasic and read back from ITreeNodeModel.Type in
    /// GetIndexOfImage. The three table-element values differ only in the custom tag put on the new
    /// manager element.
    /// </summary>
    internal enum FlexTableTreeNodeType
    {
      Root = 1,
      Folder = 2,
      Element = 3,
      PipeNodeTableElement = 4,
      MultipleElementsTableElement = 5,
      NodeConnectedPipeTableElement = 6
    }

    #endregion

    #region Events

    /// <summary>
    /// Raised from the TreeNodeAdded handler for each added FlexTableElementTreeNodeModel. If a
    /// subscriber calls SetCancelNewFlexTable(true, node) before AddElement returns, the running
    /// Add*FlexTable command removes that node.
    /// </summary>
    public event TreeNodeAddedEventHandler DisplayFlexTableColumnPicker;

    #endregion

    #region Private Fields
    private IDomainApplicationModel domainApplicationModel;
    private IProjectEventChannel projectEventChannel;
    private FlexTableDefinitionEventChannel flexTableDefinitionEventChannel;
    /// <summary>
    /// Untyped. GetTableEditorModel looks up its public GetTableEditorModel overloads taking
    /// (Int32), (Int32, Boolean) or (Int32, Boolean, Boolean) by reflection, so it needs whichever
    /// overload each kind of table requires.
    /// </summary>
    private object tableEditorModelProvider;
    /// <summary>
    /// True only while AddFlexTable, AddPipeNodeFlexTable or AddNodeConnectedPipeFlexTable runs
    /// AddElement. Their finally blocks reset it even when adding throws.
    /// </summary>
    private bool addingFlexTable = false;
    /// <summary>
    /// Cleared at the start of each Add*FlexTable command. If it is set when AddElement returns,
    /// the command removes nodeToCancel and restores the earlier selection.
    /// </summary>
    private bool cancelNewFlexTable = false;
    private ITreeNodeModel nodeToCancel;
    /// <summary>
    /// Cached roots; null means they are rebuilt on the next GetRootTreeNodeModels call. Index 0 is
    /// the project root. Index 1 is the shared root unless ShowProjectOnlyFlexTables is true. The
    /// duplicate methods and AllowDuplicateAsSharedFlexTable rely on these positions.
    /// </summary>
    private ITreeNodeModel[] m_rootNodes;
    private bool m_boolIsDisposed;
    /// <summary>
    /// Switches fixed at construction. They decide which entries CommandItemForAdd offers; the
    /// multiple-elements switch also decides whether a plain new table is tagged as a
    /// multiple-elements table.
    /// </summary>
    private bool m_supportsPipeNodeTable;
    private bool m_supportsNodeConnectedPipeFlexTable;
    private bool m_supportsMultipleElementsNodeTable;
    /// <summary>
    /// May be null; GetIndexOfImage then skips the availability check.
    /// </summary>
    private DomainElementAvailabilityContext m_domainElementAvailabilityContext;
    #endregion

    #region Constructors

    /// <summary>
    /// Convenience constructor with all three table-kind switches off.
    /// </summary>
    public FlexTableManagerTreeEditorModel( IDomainApplicationModel domainApplicationModel, IProjectEventChannel projectEventChannel, FlexTableDefinitionEventChannel flexTableDefinitionEventChannel, IMessageHandler aimessagehandler, Object tableEditorModelProvider, DomainElementAvailabilityContext domainElementAvailabilityContext )
   : this( domainApplicationModel, projectEventChannel, flexTableDefinitionEventChannel, aimessagehandler, tableEditorModelProvider, false, false, false, domainElementAvailabilityContext )
    {
    }

    /// <summary>
    /// Convenience constructor where only the pipe-node switch can be set.
    /// </summary>
    public FlexTableManagerTreeEditorModel(IDomainApplicationModel domainApplicationModel, IProjectEventChannel projectEventChannel, FlexTableDefinitionEventChannel flexTableDefinitionEventChannel, IMessageHandler aimessagehandler, Object tableEditorModelProvider, bool supportsPipeNodeTable, DomainElementAvailabilityContext domainElementAvailabilityContext)
      : this(domainApplicationModel, projectEventChannel, flexTableDefinitionEventChannel, aimessagehandler, tableEditorModelProvider, supportsPipeNodeTable, false, false, domainElementAvailabilityContext)
    {
    }

    /// <summary>
    /// Subscribes to the project events and to its own TreeNodeAdded. Dispose removes exactly these
    /// handlers, so any subscription added here needs a matching removal there.
    /// </summary>
    public FlexTableManagerTreeEditorModel(IDomainApplicationModel domainApplicationModel, IProjectEventChannel projectEventChannel, FlexTableDefinitionEventChannel flexTableDefinitionEventChannel, IMessageHandler aimessagehandler, Object tableEditorModelProvider, bool supportsPipeNodeTable, bool supportMultipleElementsNodeTable, bool supportsNodeConnectedPipeFlexTable, DomainElementAvailabilityContext domainElementAvailabilityContext)
      : base( aimessagehandler )
    {
      this.domainApplicationModel = domainApplicationModel;
      this.projectEventChannel = projectEventChannel;
      this.flexTableDefinitionEventChannel = flexTableDefinitionEventChannel;
      this.tableEditorModelProvider = tableEditorModelProvider;
      this.m_supportsPipeNodeTable = supportsPipeNodeTable;
      this.m_supportsNodeConnectedPipeFlexTable = supportsNodeConnectedPipeFlexTable;
      this.m_supportsMultipleElementsNodeTable = supportMultipleElementsNodeTable;
      this.m_domainElementAvailabilityContext = domainElementAvailabilityContext;

      ProjectEventChannel.ProjectOpened += new ProjectEventHandler( ProjectEventChannel_ProjectOpened );
      ProjectEventChannel.ProjectChanged += new ProjectEventHandler( projecteventchannel_ProjectChanged );
      ProjectEventChannel.ProjectClosed += new ProjectEventHandler( ProjectEventChannel_ProjectClosed );
      // Sends every added node through FlexTableManagerTreeEditorModel_TreeNodeAdded, which raises
      // DisplayFlexTableColumnPicker only for table element nodes.
      this.TreeNodeAdded += new TreeNodeAddedEventHandler( FlexTableManagerTreeEditorModel_TreeNodeAdded );
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Allows field editing only for a table element node that is not read-only, as AllowEdit
    /// decides. A node not derived from FlexTableTreeNodeModelBase throws InvalidCastException at
    /// the cast.
    /// </summary>
    public bool AllowEditFields( ITreeNodeModel anodeModel )
    {
      if( anodeModel == null )
        return false;
      if( ((FlexTableTreeNodeModelBase)anodeModel).IsEditable == false )
        return false;

      return AllowEdit( anodeModel );
    }

    /// <summary>
    /// Both nodes must be editable and their roots must have the same FlexTableType. The target
    /// root's manager must be editable, the source must not be a root, and the target must be a
    /// parent-type node. Example: a table under the project root dragged onto a folder under the
    /// shared root compares Project with Shared and returns false.
    /// </summary>
    public override bool AllowDrop( ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel )
    {
      if( (((FlexTableTreeNodeModelBase)asourceNodemodel).IsEditable == false) ||
          (((FlexTableTreeNodeModelBase)atargetNodeModel).IsEditable == false) )
        return false;

      FlexTableTreeNodeModelBase sourceRootNode = null;
      FlexTableTreeNodeModelBase targetRootNode = null;
      FlexTableType? sourceType = null;
      FlexTableType? targetType = null;

      // Loop with an empty body; it stops on the node whose ParentTreeNodeModel is null, which is
      // the root.
      for( sourceRootNode = (FlexTableTreeNodeModelBase)asourceNodemodel;
           sourceRootNode.ParentTreeNodeModel != null;
           sourceRootNode = (FlexTableTreeNodeModelBase)sourceRootNode.ParentTreeNodeModel )
      { }
      sourceType = (FlexTableType)sourceRootNode.Identifier;

      for( targetRootNode = (FlexTableTreeNodeModelBase)atargetNodeModel;
           targetRootNode.ParentTreeNodeModel != null;
           targetRootNode = (FlexTableTreeNodeModelBase)targetRootNode.ParentTreeNodeModel )
      { }
      targetType = (FlexTableType)targetRootNode.Identifier;

      // A tree whose manager is not editable accepts no drops, whatever the node flags say.
      if( targetRootNode.FlexTableManager.IsEditable == false )
        return false;

      if( sourceType != targetType )
        return false;
      
      // Root nodes themselves cannot be dragged.
      if( (asourceNodemodel is FlexTableRootTreeNodeModel) == true )
        return false;
      // Only targets derived from FlexTableParentTreeNodeModelBase can receive a drop.
      if( (atargetNodeModel is FlexTableParentTreeNodeModelBase) == false )
        return false;

      return true;
    }

    /// <summary>
    /// Accepts only FlexTableElementTreeNodeModel nodes; null or any other class gives false.
    /// Unlike the other Allow methods it does not check IsEditable; AllowEditFields adds that
    /// check.
    /// </summary>
    public override bool AllowEdit( ITreeNodeModel anodeModel )
    {
      if( anodeModel == null )
        return false;

      if( !(anodeModel is FlexTableElementTreeNodeModel) )
        return false;

      return true;
    }

    /// <summary>
    /// Renaming needs an editable node, not one of the predefined or attribute node classes, and
    /// one that implements IEditLabeled, which SetLabelBasic casts to.
    /// </summary>
    public override bool AllowLabelEdit( ITreeNodeModel anodeModel )
    {
      if( anodeModel == null )
        return false;
      if( ((FlexTableTreeNodeModelBase)anodeModel).IsEditable == false )
        return false;

      if( (anodeModel is FlexTableRootPredefinedTreeNodeModel) ||
          (anodeModel is FlexTableFolderPredefinedTreeNodeModel) ||
          (anodeModel is FlexTableElementPredefinedTreeNodeModel) ||
          (anodeModel is FlexTableFolderAttributeTreeNodeModel) ||
          (anodeModel is FlexTableElementAttributeTreeNodeModel) )
        return false;

      if( !(anodeModel is IEditLabeled ) )
        return false;

      return true;
    }

    /// <summary>
    /// Decides whether the New submenu applies to the given node. A parent-type node qualifies
    /// directly. A table element qualifies through exludeParentNodes, because the Add* commands
    /// then add into that element's parent (see GetParentNodeModel). In every case the node itself
    /// must not be a predefined or attribute root or folder.
    /// </summary>
    public override bool AllowNew( ITreeNodeModel aparentNodeModelOrNull )
    {
      if( aparentNodeModelOrNull == null )
        return false;
      if( ((FlexTableTreeNodeModelBase)aparentNodeModelOrNull).IsEditable == false )
        return false;
      FlexTableElementTreeNodeModel elementTreeNode = aparentNodeModelOrNull as FlexTableElementTreeNodeModel;

         bool exludeParentNodes = false;
         if( elementTreeNode != null )
         {
            // True when the element's parent is not a predefined or attribute root or folder.
            // Example: a table directly under the project root gives true; one under the
            // factory-defined root gives false.
            exludeParentNodes =
                (elementTreeNode.ParentTreeNodeModel as FlexTableRootPredefinedTreeNodeModel) == null &&
                (elementTreeNode.ParentTreeNodeModel as FlexTableRootAttributeTreeNodeModel) == null &&
                (elementTreeNode.ParentTreeNodeModel as FlexTableFolderPredefinedTreeNodeModel) == null &&
                (elementTreeNode.ParentTreeNodeModel as FlexTableFolderAttributeTreeNodeModel) == null;
         }

      return ((aparentNodeModelOrNull is FlexTableParentTreeNodeModelBase) ||
         (exludeParentNodes)) && 
         (aparentNodeModelOrNull as FlexTableRootPredefinedTreeNodeModel) == null && 
         (aparentNodeModelOrNull as FlexTableRootAttributeTreeNodeModel) == null &&
         (aparentNodeModelOrNull as FlexTableFolderPredefinedTreeNodeModel) == null &&
         (aparentNodeModelOrNull as FlexTableFolderAttributeTreeNodeModel) == null;
    }

    /// <summary>
    /// Roots, and all predefined and attribute nodes, are never removable; any other editable node
    /// is.
    /// </summary>
    public override bool AllowRemove( ITreeNodeModel anodeModel )
    {
      if( anodeModel == null )
        return false;

      if( ((FlexTableTreeNodeModelBase)anodeModel).IsEditable == false )
        return false;

      return !( (anodeModel is FlexTableRootTreeNodeModel) ||
                (anodeModel is FlexTableRootPredefinedTreeNodeModel) ||
                (anodeModel is FlexTableFolderPredefinedTreeNodeModel) ||
                (anodeModel is FlexTableElementPredefinedTreeNodeModel) ||
                (anodeModel is FlexTableFolderAttributeTreeNodeModel) ||
                (anodeModel is FlexTableElementAttributeTreeNodeModel) );
    }

    /// <summary>
    /// Depends only on the node being non-null and the shared root's manager being editable. It
    /// reads the second root, which exists only when ShowProjectOnlyFlexTables is false and the
    /// roots have been built.
    /// </summary>
    public bool AllowDuplicateAsSharedFlexTable( ITreeNodeModel anodeModel )
    {
      if( anodeModel == null )
        return false;

      if( ((FlexTableRootTreeNodeModel)GetRootTreeNodeModels()[1]).FlexTableManager.IsEditable )
        return true;

      return false;
    }

    /// <summary>
    /// Only nodes flagged IsPredefined can be reset; Reset passes their element to the manager's
    /// Reset.
    /// </summary>
    public bool AllowResetToFactoryDefaults( ITreeNodeModel anodeModel )
    {
      if( anodeModel == null )
        return false;

      if( true == ((FlexTableTreeNodeModelBase)anodeModel).IsPredefined )
        return true;

      return false;
    }

    /// <summary>
    /// Add, Delete, label and parent changes go to the managers as they are made, so nothing is
    /// pending here and IsDirty stays false.
    /// </summary>
    public override int Commit()
    {
      return 0;
    }

    /// <summary>
    /// Builds the New submenu. The plain table entry always comes first, then the pipe-node and
    /// node-connected-pipe entries when their switches are on. A "-" entry follows when the
    /// pipe-node or multiple-elements switch is on, and the folder entry comes last. The commands
    /// read SelectedNodeModel when they run.
    /// </summary>
    public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
    {
      ICompositeCommandItem compositeCommandItem = new CompositeCommandItem(TextManager.Current["frameworkFlexTableContextMenuNew"]);

      compositeCommandItem.CommandItems.Add( new CommandItem( TextManager.Current["frameworkFlexTableContextMenuFlexTable"], new SimpleCommand( new CommandDelegate( AddFlexTable ) ) ) );
      if (SupportsPipeNodeTable)
      {
         compositeCommandItem.CommandItems.Add(new CommandItem(TextManager.Current["frameworkFlexTableContextMenuPipeNodeFlexTable"], new SimpleCommand(new CommandDelegate(AddPipeNodeFlexTable))));
      }
      if (SupportsNodeConnectedPipeTable)
      {
         compositeCommandItem.CommandItems.Add(new CommandItem(TextManager.Current["frameworkFlexTableContextMenuNodeConnectedPipeFlexTable"], new SimpleCommand(new CommandDelegate(AddNodeConnectedPipeFlexTable))));
      }
      if (SupportsPipeNodeTable || SupportsMultipleElementsNodeTable)
      {
         compositeCommandItem.CommandItems.Add(new CommandItem("-"));
      }

      compositeCommandItem.CommandItems.Add( new CommandItem( TextManager.Current["frameworkFlexTableContextMenuFolder"], new SimpleCommand( new CommandDelegate( AddFolder ) ) ) );

      return compositeCommandItem;
    }

    public override bool GetChecked( ITreeNodeModel anodeModel )
    {
      return false;
    }

    /// <summary>
    /// Only parent-type nodes have children; any other node gets an empty array, not null.
    /// </summary>
    public override ITreeNodeModel[] GetChildTreeNodeModels( ITreeNodeModel aparentNodeModel )
    {
      if( aparentNodeModel is FlexTableParentTreeNodeModelBase )
        return ((FlexTableParentTreeNodeModelBase)aparentNodeModel).GetChildTreeNodeModels();
      return new ITreeNodeModel[0];
    }

    public override bool GetHasChildren( ITreeNodeModel anodeModel )
    {
      return (anodeModel is FlexTableParentTreeNodeModelBase && ((FlexTableParentTreeNodeModelBase)anodeModel).HasChildren);
    }

    /// <summary>
    /// Icon index chosen by node Type. Roots give 2 or 1 (see below), then 4 if their manager is
    /// not editable. Folders give 3. Elements give 6 when their element type is unavailable,
    /// otherwise 4 if read-only and 0 if not. Any other type gives 0.
    /// </summary>
    public override int GetIndexOfImage( ITreeNodeModel anodeModel )
    {
      int acticon = 0;

      if (anodeModel != null)
      {
        switch ((FlexTableTreeNodeType)anodeModel.Type)
        {
          case FlexTableTreeNodeType.Root:
            // Identifier holds a FlexTableType and is compared here as a number. Shared (1) equals
            // Root (1) and gets 2; Project (2), FactoryDefined (3) and Attribute (4) get 1.
            if ((FlexTableTreeNodeType)anodeModel.Identifier == FlexTableTreeNodeType.Root)
            {
              acticon = 2;
            }
            else
            {
              acticon = 1;
            }
            if (((FlexTableTreeNodeModelBase)anodeModel).FlexTableManager.IsEditable == false)
            {
              acticon = 4;
            }
            break;
          case FlexTableTreeNodeType.Folder:
            acticon = 3;
            break;
          case FlexTableTreeNodeType.Element:
            // An unavailable element type takes icon 6, and the inner break skips the editable
            // check.
            if (DomainElementAvailabilityContext != null)
            {
               if (!DomainElementAvailabilityContext.IsDomainElementTypeAvailable(anodeModel as IDomainElementTypeIdentifiable))
               {
                  acticon = 6;
                  break;
               }
            }

            if (((FlexTableElementTreeNodeModel)anodeModel).FlexTableManager.IsEditable == false)
            {
               acticon = 4;
            }
            break;
        }
      }

      return acticon;
    }

    /// <summary>
    /// Returns the Expanded flag that SetExpanded stored on parent-type nodes; any other node
    /// starts collapsed.
    /// </summary>
    public override bool GetInitiallyExpanded( ITreeNodeModel anodeModel )
    {
      return (anodeModel is FlexTableParentTreeNodeModelBase && ((FlexTableParentTreeNodeModelBase)anodeModel).Expanded);
    }

    /// <summary>
    /// Every node must implement ILabeled, otherwise the cast throws InvalidCastException.
    /// </summary>
    public override string GetLabel( ITreeNodeModel anodeModel )
    {
      return ((ILabeled)anodeModel).Label;
    }

    /// <summary>
    /// Walks up ParentTreeNodeModel and inserts each node at position 0, so the result runs from
    /// the root down to the node. Example: a table in a folder under the project root gives
    /// [project root, folder, table]. A null node gives an empty array.
    /// </summary>
    public override ITreeNodeModel[] GetNodeModelPathBasic( ITreeNodeModel anodeModel )
    {
      ArrayList arraylisttreenodeparents = new ArrayList();

      for( ITreeNodeModel treenodemodel = anodeModel; treenodemodel != null; treenodemodel = ((FlexTableTreeNodeModelBase)treenodemodel).ParentTreeNodeModel )
        arraylisttreenodeparents.Insert( 0, treenodemodel );

      return (ITreeNodeModel[])arraylisttreenodeparents.ToArray( typeof( ITreeNodeModel ) );
    }

    /// <summary>
    /// Builds the roots only when the current project is open and nothing is cached. In every other
    /// case it returns the cache, or an empty array if there is no cache. Root order is Project,
    /// then, unless ShowProjectOnlyFlexTables is true, Shared, FactoryDefined and, when it has
    /// children, Attribute.
    /// </summary>
    public override ITreeNodeModel[] GetRootTreeNodeModels()
    {
      IProject project = DomainApplicationModel.ProjectManager.CurrentProject;

      if( project != null && project.IsOpen && m_rootNodes == null )
      {
        IDomainDataSet domainDataSet = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet;
        IList<ITreeNodeModel> rootNodesList = new List<ITreeNodeModel>(5);
        // The project's FlexTableManager is read by reflection from the concrete project type by
        // property name. The property must exist, because GetProperty returns null for a missing
        // name and the GetValue call then throws.
        rootNodesList.Add(NewFlexTableRootTreeNodeModel(FlexTableType.Project, TextManager.Current["frameworkFlexTableManagerProject"], (FlexTableManager)project.GetType().GetProperty("FlexTableManager").GetValue(project, new object[0])));

        if (!this.ShowProjectOnlyFlexTables)
        {
           rootNodesList.Add(NewFlexTableRootTreeNodeModel( FlexTableType.Shared, TextManager.Current["frameworkFlexTableManagerShared"], SharedFlexTableManager.Current( DomainApplicationModel, domainDataSet ) ));
           rootNodesList.Add(NewFlexTableRootTreeNodeModel(FlexTableType.FactoryDefined, TextManager.Current["frameworkFlexTableManagerFactoryDefined"], SharedFlexTableManager.CurrentPredefined( DomainApplicationModel, domainDataSet ) ));

           ITreeNodeModel attributeTable = NewFlexTableRootTreeNodeModel(FlexTableType.Attribute, TextManager.Current["frameworkFlexTableManagerAttribute"], SharedFlexTableManager.CurrentAttribute(DomainApplicationModel, domainDataSet));
           // The attribute root is added only when it has at least one child.
           if (GetHasChildren(attributeTable))
           {
              rootNodesList.Add(attributeTable);
           }
        }

        m_rootNodes = ( (List<ITreeNodeModel>)rootNodesList ).ToArray();
      }
      else
      {
        // Reached when no project is open or the roots are already cached; the cache is returned
        // as it is.
        if (m_rootNodes != null)
        {
          return m_rootNodes;
        }

        m_rootNodes = null;
        return new ITreeNodeModel[0];
      }
      return m_rootNodes;
    }

    /// <summary>
    /// Stores the state on parent-type nodes so that GetInitiallyExpanded can return it later. For
    /// other nodes the call does nothing.
    /// </summary>
    public override void SetExpanded( ITreeNodeModel anodeModel, bool aboolexpanded )
    {
      if( anodeModel is FlexTableParentTreeNodeModelBase )
        ((FlexTableParentTreeNodeModelBase)anodeModel).Expanded = aboolexpanded;
    }

    /// <summary>
    /// Chooses a provider overload by the element's kind, tested in this order: pipe-node,
    /// node-connected-pipe, multiple-elements, plain. The first Int32 argument is always
    /// GetTableType(). The result is wrapped by the EditorModelFactory, which requires
    /// DomainApplicationModel to be the concrete DomainApplicationModel class.
    /// </summary>
    public ITableEditorModel GetTableEditorModel( FlexTableManagerElement element, String formTitle )
    {
      ITableEditorModel tableEditorModel = null;
      MethodInfo tableEditorModelProviderGetTableEditorModelMethodInfo = null;
      if (element.IsPipeNodeFlexTable)
      {
        tableEditorModelProviderGetTableEditorModelMethodInfo = TableEditorModelProvider.GetType().GetMethod("GetTableEditorModel", new Type[] { typeof(Int32), typeof(Boolean) });
        // The Boolean passed is IsPipeNodeFlexTable, which is true in this branch.
        tableEditorModel = (ITableEditorModel)tableEditorModelProviderGetTableEditorModelMethodInfo.Invoke(TableEditorModelProvider, new Object[] { element.GetTableType(), element.IsPipeNodeFlexTable });
      }
      else if ( element.IsNodeConnectedPipeFlexTable)
      {
        tableEditorModelProviderGetTableEditorModelMethodInfo = TableEditorModelProvider.GetType().GetMethod("GetTableEditorModel", new Type[] { typeof(Int32), typeof(Boolean) });
        // Uses the same two-argument overload as pipe-node tables; the Boolean passed is
        // IsNodeConnectedPipeFlexTable, true in this branch.
        tableEditorModel = (ITableEditorModel)tableEditorModelProviderGetTableEditorModelMethodInfo.Invoke(TableEditorModelProvider, new Object[] { element.GetTableType(), element.IsNodeConnectedPipeFlexTable });
      }
      else if ( this.IsMultiElementsFlexTable( element ) )
      {
         tableEditorModelProviderGetTableEditorModelMethodInfo = TableEditorModelProvider.GetType().GetMethod("GetTableEditorModel", new Type[] { typeof(Int32), typeof(Boolean), typeof(Boolean) });
         // IsPipeNodeFlexTable is false here because the first branch did not match, and
         // IsMultiElementsNodeFlexTable is true, so the call passes (type, false, true).
         tableEditorModel = (ITableEditorModel)tableEditorModelProviderGetTableEditorModelMethodInfo.Invoke(TableEditorModelProvider, new Object[] { element.GetTableType(), element.IsPipeNodeFlexTable, element.IsMultiElementsNodeFlexTable });
      }
      else
      {
        tableEditorModelProviderGetTableEditorModelMethodInfo = TableEditorModelProvider.GetType().GetMethod("GetTableEditorModel", new Type[] { typeof(Int32) });
        tableEditorModel = (ITableEditorModel)tableEditorModelProviderGetTableEditorModelMethodInfo.Invoke(TableEditorModelProvider, new Object[] { element.GetTableType() });
      }

      Int32 tableType = element.GetTableType();
      return ((Syrofen.Framework.Application.DomainApplicationModel)DomainApplicationModel).EditorModelFactory.NewFlexTableEditorModel( element, formTitle, tableEditorModel, tableType, FlexTableDefinitionEventChannel );
    }


    /// <summary>
    /// Uses the node's own parent as the folder to copy into.
    /// </summary>
    public void DuplicateAsProjectFlexTable( ITreeNodeModel node )
    {
      FlexTableTreeNodeModelBase treeNodeModel = (FlexTableTreeNodeModelBase)node;
      DuplicateAsProjectFlexTable( node, treeNodeModel.ParentTreeNodeModel );
    }

    /// <summary>
    /// Copies a table element into the project manager; other node types are ignored. The given
    /// parent is kept as the copy's folder only when its root is the project root; otherwise the
    /// copy goes to the top level. After a Reset change, the last top-level child of the project
    /// root is selected.
    /// </summary>
    public void DuplicateAsProjectFlexTable( ITreeNodeModel node, ITreeNodeModel parent )
    {
      if( node is FlexTableElementTreeNodeModel )
      {
        FlexTableElementTreeNodeModel elementTreeNodeModel = (FlexTableElementTreeNodeModel)node;

        FlexTableTreeNodeModelBase parentTreeNodeModel = null;
        if( parent != null )
        {
          parentTreeNodeModel = (FlexTableTreeNodeModelBase)parent;
        }

        if( parentTreeNodeModel != null )
        {
          ITreeNodeModel rootParent =  GetRootParent( parentTreeNodeModel );
          FlexTableType rootType = (FlexTableType)rootParent.Identifier;
          if( rootType != FlexTableType.Project )
          {
            parentTreeNodeModel = null;
          }
        }

        // Requires the roots to have been built; index 0 is the project root.
        FlexTableRootTreeNodeModel rootNode = (FlexTableRootTreeNodeModel)RootTreeNodeModels[0];
        ((FlexTableManager)rootNode.FlexTableManager).Duplicate( (FlexTableManagerElement)(elementTreeNodeModel.FlexTableManagerElement), parentTreeNodeModel != null ? parentTreeNodeModel.FlexTableManagerElement : null );

        OnTreeNodeChanged( new ITreeNodeModel[] { }, TreeNodeChangedType.Reset );
        ITreeNodeModel newtreenodemodel = rootNode.GetChildTreeNodeModels()[rootNode.GetChildTreeNodeModels().Length - 1];
        SelectedNodeModel = newtreenodemodel;
      }
    }

    /// <summary>
    /// Uses the node's own parent as the folder to copy into.
    /// </summary>
    public void DuplicateAsSharedFlexTable( ITreeNodeModel node )
    {
      FlexTableTreeNodeModelBase treeNodeModel = (FlexTableTreeNodeModelBase)node;
      DuplicateAsSharedFlexTable( node, treeNodeModel.ParentTreeNodeModel );
    }

    /// <summary>
    /// Works like DuplicateAsProjectFlexTable but targets the shared root at index 1, which exists
    /// only when ShowProjectOnlyFlexTables is false.
    /// </summary>
    public void DuplicateAsSharedFlexTable( ITreeNodeModel node, ITreeNodeModel parent )
    {
      if( node is FlexTableElementTreeNodeModel )
      {
        FlexTableElementTreeNodeModel elementTreeNodeModel = (FlexTableElementTreeNodeModel)node;

        FlexTableTreeNodeModelBase parentTreeNodeModel = null;
        if( parent != null )
        {
          parentTreeNodeModel = (FlexTableTreeNodeModelBase)parent;
        }

        if( parentTreeNodeModel != null )
        {
          ITreeNodeModel rootParent =  GetRootParent( parentTreeNodeModel );
          FlexTableType rootType = (FlexTableType)rootParent.Identifier;
          if( rootType != FlexTableType.Shared )
          {
            parentTreeNodeModel = null;
          }
        }

        FlexTableRootTreeNodeModel rootNode = (FlexTableRootTreeNodeModel)RootTreeNodeModels[1];
        ((FlexTableManager)rootNode.FlexTableManager).Duplicate( (FlexTableManagerElement)(elementTreeNodeModel.FlexTableManagerElement), parentTreeNodeModel != null ? parentTreeNodeModel.FlexTableManagerElement : null );

        OnTreeNodeChanged( new ITreeNodeModel[] { }, TreeNodeChangedType.Reset );
        ITreeNodeModel newtreenodemodel = rootNode.GetChildTreeNodeModels()[rootNode.GetChildTreeNodeModels().Length - 1];
        SelectedNodeModel = newtreenodemodel;
      }
    }

    /// <summary>
    /// Does nothing unless the node's manager is a FlexTableManager. No tree change event is raised
    /// here.
    /// </summary>
    public void Reset( ITreeNodeModel node )
    {
      FlexTableTreeNodeModelBase treeNodeModel = (FlexTableTreeNodeModelBase)node;
      FlexTableManagerElement element = (FlexTableManagerElement)(treeNodeModel.FlexTableManagerElement);
      if( treeNodeModel.FlexTableManager is FlexTableManager )
        ((FlexTableManager)treeNodeModel.FlexTableManager).Reset( element );
    }

    /// <summary>
    /// Follows ParentTreeNodeModel until it is null; the root found there holds its FlexTableType
    /// as Identifier.
    /// </summary>
    private ITreeNodeModel GetRootParent( ITreeNodeModel node )
    {
      FlexTableTreeNodeModelBase treeNodeModel = (FlexTableTreeNodeModelBase)node;
      for( ; treeNodeModel.ParentTreeNodeModel != null;treeNodeModel = (FlexTableTreeNodeModelBase)treeNodeModel.ParentTreeNodeModel ){}
      return treeNodeModel;
    }

    #endregion

    #region Public Properties

    public override bool SupportsCheckBoxes
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Drag and drop is enabled; AllowDrop decides for each pair of nodes.
    /// </summary>
    public override bool SupportsDragDrop
    {
      get
      {
        return true;
      }
    }

    public override String Label
    {
      get
      {
        return TextManager.Current["frameworkFlexTableManager"];
      }
    }

    public override bool IsDirty
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Passed to each flex table editor model that GetTableEditorModel builds.
    /// </summary>
    public FlexTableDefinitionEventChannel FlexTableDefinitionEventChannel
    {
      get
      {
        return this.flexTableDefinitionEventChannel;
      }
    }

    public bool GetCancelNewFlexTable()
    {
      return this.cancelNewFlexTable;
    }

    /// <summary>
    /// Stores both the cancel flag and the node to remove. The Add*FlexTable commands reset it with
    /// (false, null) before adding.
    /// </summary>
    public void SetCancelNewFlexTable(bool value, ITreeNodeModel nodeToCancel)
    {
      this.cancelNewFlexTable = value;
      this.nodeToCancel = nodeToCancel;
    }

    public bool AddingFlexTable
    {
      get
      {
        return this.addingFlexTable;
      }
    }

    public bool SupportsPipeNodeTable
    {
      get
      {
        return m_supportsPipeNodeTable;
      }
    }

    public bool SupportsNodeConnectedPipeTable
    {
       get
       {
          return m_supportsNodeConnectedPipeFlexTable;
       }
    }

    private DomainElementAvailabilityContext DomainElementAvailabilityContext
    {
      get
      {
        return m_domainElementAvailabilityContext;
      }
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Creates the manager entry first and builds the tree node around it; table kinds use Add and
    /// folders use AddFolder. Pipe-node and node-connected-pipe elements are tagged before the node
    /// is built, so the flags read for the node come after the tag. A plain table is tagged
    /// multiple-elements only when that switch is on. Any other atype throws NotSupportedException.
    /// </summary>
    protected override ITreeNodeModel AddElementBasic( ITreeNodeModel aparentNodeModel, int atype )
    {
      FlexTableTreeNodeModelBase treeNodeModel = (FlexTableTreeNodeModelBase)aparentNodeModel;

      FlexTableElementListManagerBase flexTableManager = treeNodeModel.FlexTableManager;

      ITreeNodeModel newTreeNode;
      int managerIndex;
      IElementListManagerElement managerElement;
      FlexTableManagerElement flexTableManagerElement = null;

      switch ( ( FlexTableTreeNodeType )atype )
      {
        case FlexTableTreeNodeType.Element:
          // Add returns the index of the new element, and ElementAt turns that index into the
          // element.
          managerIndex = flexTableManager.Add();
          managerElement = flexTableManager.ElementAt( managerIndex );
          flexTableManagerElement = (FlexTableManagerElement)managerElement;

          if ( SupportsMultipleElementsNodeTable )
          {
            flexTableManagerElement.SetCustomTag(FlexTableManagerElement.MULTIPLEELEMENTSNODEFLEXTABLE);
          }

          newTreeNode = new FlexTableElementTreeNodeModel( atype, managerElement.ID, (FlexTableManager)flexTableManager, managerElement, aparentNodeModel,flexTableManagerElement.IsPipeNodeFlexTable, flexTableManagerElement.IsNodeConnectedPipeFlexTable);
          break;
        case FlexTableTreeNodeType.PipeNodeTableElement:
          managerIndex = flexTableManager.Add();
          managerElement = flexTableManager.ElementAt(managerIndex);
          flexTableManagerElement = (FlexTableManagerElement)managerElement;

          flexTableManagerElement.SetCustomTag(FlexTableManagerElement.PIPENODEFLEXTABLE);
          newTreeNode = new FlexTableElementTreeNodeModel(atype, managerElement.ID, (FlexTableManager)flexTableManager, managerElement, aparentNodeModel, flexTableManagerElement.IsPipeNodeFlexTable, flexTableManagerElement.IsNodeConnectedPipeFlexTable);
          break;
        case FlexTableTreeNodeType.NodeConnectedPipeTableElement:
          managerIndex = flexTableManager.Add();
          managerElement = flexTableManager.ElementAt(managerIndex);
          flexTableManagerElement = (FlexTableManagerElement)managerElement;

          flexTableManagerElement.SetCustomTag(FlexTableManagerElement.NODECONNECTEDPIPEFLEXTABLE);
          newTreeNode = new FlexTableElementTreeNodeModel(atype, managerElement.ID, (FlexTableManager)flexTableManager, managerElement, aparentNodeModel, flexTableManagerElement.IsPipeNodeFlexTable, flexTableManagerElement.IsNodeConnectedPipeFlexTable);
          break;
        case FlexTableTreeNodeType.Folder:
          managerIndex = ((FlexTableManager)flexTableManager).AddFolder();
          managerElement = flexTableManager.ElementAt( managerIndex );
          newTreeNode = new FlexTableFolderTreeNodeModel( atype, managerElement.ID, (FlexTableManager)flexTableManager, managerElement, aparentNodeModel );
          break;
        default:
          throw new NotSupportedException();
      }

      // Only a parent node that carries a manager element becomes the new element's Parent;
      // otherwise Parent is left as Add set it.
      if( treeNodeModel.FlexTableManagerElement != null )
      {
        IElementListManagerElement element = ((FlexTableTreeNodeModelBase)newTreeNode).FlexTableManagerElement;
        if (element is ITreeElementListManagerElement)
        {
          ((ITreeElementListManagerElement)element).Parent = treeNodeModel.FlexTableManagerElement;
        }
        else
        {
          ((FlexTableManagerElement)element).Parent = treeNodeModel.FlexTableManagerElement;
        }
      }

      return newTreeNode;
    }

    /// <summary>
    /// A drop within the same root moves the item: the manager element's Parent becomes the
    /// target's element, and the node's ParentTreeNodeModel becomes the target. A drop into another
    /// root copies the item into the shared or project manager. A drop into any other root type
    /// does nothing.
    /// </summary>
    protected override void DropElementBasic( ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel )
    {
      FlexTableTreeNodeModelBase treeNodeModelSource = (FlexTableTreeNodeModelBase)asourceNodeModel;

      FlexTableTreeNodeModelBase sourceRootNode = null;
      FlexTableTreeNodeModelBase targetRootNode = null;

      for( sourceRootNode = treeNodeModelSource;
           sourceRootNode.ParentTreeNodeModel != null;
           sourceRootNode = (FlexTableTreeNodeModelBase)sourceRootNode.ParentTreeNodeModel )
      { }

      FlexTableType sourceType = (FlexTableType)sourceRootNode.Identifier;

      for( targetRootNode = (FlexTableTreeNodeModelBase)atargetNodeModel;
           targetRootNode.ParentTreeNodeModel != null;
           targetRootNode = (FlexTableTreeNodeModelBase)targetRootNode.ParentTreeNodeModel )
      { }

      FlexTableType targetType = (FlexTableType)targetRootNode.Identifier;
      if( sourceType == targetType )
      {
        bool isRootNode = false;
        if( treeNodeModelSource.FlexTableManagerElement is FlexTableManagerFolder )
        {
          ((FlexTableManagerFolder)treeNodeModelSource.FlexTableManagerElement).Parent = (isRootNode == true) ? null : ((FlexTableTreeNodeModelBase)atargetNodeModel).FlexTableManagerElement;
        }
        else
        {
          ((FlexTableManagerElement)treeNodeModelSource.FlexTableManagerElement).Parent = (isRootNode == true) ? null : ((FlexTableTreeNodeModelBase)atargetNodeModel).FlexTableManagerElement;
        }
        treeNodeModelSource.ParentTreeNodeModel = atargetNodeModel;
      }
      else
      {
        switch( targetType )
        {
          case( FlexTableType.Shared ):
            // A root target passes null, so the copy goes to the top level. A folder target is
            // checked again by the duplicate method against its root's type.
            DuplicateAsSharedFlexTable( asourceNodeModel, atargetNodeModel is FlexTableRootTreeNodeModel ? null : atargetNodeModel );
            break;
          case( FlexTableType.Project ):
            DuplicateAsProjectFlexTable( asourceNodeModel, atargetNodeModel is FlexTableRootTreeNodeModel ? null : atargetNodeModel );
            break;
        }
      }
    }

    /// <summary>
    /// Gives the path from the root to the node's parent, without the node itself. For a root the
    /// parent is null, so the path is empty.
    /// </summary>
    protected override ITreeNodeModel[] GetParentNodeModelPath( ITreeNodeModel anodeModel )
    {
      return GetNodeModelPathBasic( ((FlexTableTreeNodeModelBase)anodeModel).ParentTreeNodeModel );
    }

    /// <summary>
    /// Removes children first through RemoveElement, so nested folders are emptied depth first.
    /// Then it deletes the node's own element from its manager and returns true. The node must
    /// derive from FlexTableManagerTreeNodeModelBase and its manager must be a FlexTableManager.
    /// </summary>
    protected override bool RemoveElementBasic( ITreeNodeModel anodeModel )
    {
      if( anodeModel is FlexTableParentTreeNodeModelBase )
      {
        FlexTableParentTreeNodeModelBase treenodemodelparent = (FlexTableParentTreeNodeModelBase)anodeModel;
        ITreeNodeModel[] atreenodemodels = treenodemodelparent.GetChildTreeNodeModels();

        for( int intindex = 0; intindex < atreenodemodels.Length; intindex++ )
          RemoveElement( atreenodemodels[intindex] );
      }

      FlexTableManagerTreeNodeModelBase treenodemodel = (FlexTableManagerTreeNodeModelBase)anodeModel;
      FlexTableManager flexTableManager = (FlexTableManager)treenodemodel.FlexTableManager;
      flexTableManager.Delete( treenodemodel.FlexTableManagerElement );
      return true;
    }

    /// <summary>
    /// Check boxes are not supported (see SupportsCheckBoxes), so any call throws.
    /// </summary>
    protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked )
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Writes the label to both the node and its manager element. Any exception from either
    /// assignment gives false instead of propagating.
    /// </summary>
    protected override bool SetLabelBasic( ITreeNodeModel anodeModel, String alabel )
    {
      try
      {
        ((IEditLabeled)anodeModel).Label = alabel;
        ((FlexTableTreeNodeModelBase)anodeModel).FlexTableManagerElement.Label = alabel;        
      }
      catch
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Rejects only null and empty labels; any other text passes, and aerror is returned as it came
    /// in.
    /// </summary>
    protected override bool ValidateLabel( ITreeNodeModel anodeModel, String alabel, ref String aerror )
    {
      if( alabel != null && alabel.Length > 0 )
        return true;
      return false;
    }

    /// <summary>
    /// IsDisposed makes a second call do nothing. Removal with new delegate instances works because
    /// delegates compare equal by target and method.
    /// </summary>
    public override void Dispose()
    {
      if( !IsDisposed )
      {
        ProjectEventChannel.ProjectOpened -= new ProjectEventHandler( ProjectEventChannel_ProjectOpened );
        ProjectEventChannel.ProjectChanged -= new ProjectEventHandler( projecteventchannel_ProjectChanged );
        ProjectEventChannel.ProjectClosed -= new ProjectEventHandler( ProjectEventChannel_ProjectClosed );
        this.TreeNodeAdded -= new TreeNodeAddedEventHandler(FlexTableManagerTreeEditorModel_TreeNodeAdded);
        base.Dispose();

        IsDisposed = true;
      }
    }

    /// <summary>
    /// Raises the event with this model as sender, only when there are subscribers.
    /// </summary>
    protected void OnDisplayFlexTableColumnPicker( TreeNodeAddedEventArgs e )
    {
      if( this.DisplayFlexTableColumnPicker != null )
      {
        DisplayFlexTableColumnPicker( this, e );
      }
    }

    /// <summary>
    /// An override returning true limits the tree to the project root. The roots are cached, so the
    /// value is read only when they are rebuilt.
    /// </summary>
    protected virtual Boolean ShowProjectOnlyFlexTables
    {
       get
       {
          return false;
       }
    }

    #endregion

    #region Private Properties

    private bool SupportsMultipleElementsNodeTable
    {
      get
      {
        return m_supportsMultipleElementsNodeTable;
      }
    }
    /// <summary>
    /// Returns the cache without building it; it is null until GetRootTreeNodeModels has run for an
    /// open project.
    /// </summary>
    private ITreeNodeModel[] RootTreeNodeModels
    {
      get
      {
        return m_rootNodes;
      }
    }

    private bool IsDisposed
    {
      get
      {
        return m_boolIsDisposed;
      }
      set
      {
        m_boolIsDisposed = value;
      }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Chooses the root class by type: FactoryDefined and Attribute get their own classes, which
    /// the Allow methods treat as fixed, and the other types get a plain root. Type is 1 (Root),
    /// Identifier is the FlexTableType, and the manager must be a FlexTableManager.
    /// </summary>
    private ITreeNodeModel NewFlexTableRootTreeNodeModel( FlexTableType type, String label, FlexTableElementListManagerBase manager )
    {
      IDomainProject project = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;

      if (type == FlexTableType.FactoryDefined)
      {
        return new FlexTableRootPredefinedTreeNodeModel(1, type, label, (FlexTableManager)manager);
      }
      else if (type == FlexTableType.Attribute)
      {
        return new FlexTableRootAttributeTreeNodeModel(1, type, label, (FlexTableManager)manager);
      }
      else
      {
        return new FlexTableRootTreeNodeModel(1, type, label, (FlexTableManager)manager);
      }
    }

    private IDomainApplicationModel DomainApplicationModel
    {
      get
      {
        return this.domainApplicationModel;
      }
    }

    private IProjectEventChannel ProjectEventChannel
    {
      get
      {
        return this.projectEventChannel;
      }
    }

    private object TableEditorModelProvider
    {
      get
      {
        return this.tableEditorModelProvider;
      }
    }

    /// <summary>
    /// Adds next to a selected table, or inside a selected folder or root, through
    /// GetParentNodeModel.
    /// </summary>
    private void AddFolder()
    {
      AddElement( GetParentNodeModel( SelectedNodeModel ), (int)FlexTableManagerTreeEditorModel.FlexTableTreeNodeType.Folder );
    }

    /// <summary>
    /// Sets addingFlexTable, clears any cancel request, and adds under the resolved parent. The
    /// finally block clears addingFlexTable even on exceptions. If a cancel request was made while
    /// adding, the command removes that node and reselects the node that was selected before.
    /// </summary>
    private void AddFlexTable()
    {
      SetAddingFlexTable( true );

      ITreeNodeModel selectedNodeModel = SelectedNodeModel;
      try
      {
        SetCancelNewFlexTable( false, null );

        AddElement( GetParentNodeModel( SelectedNodeModel ), (int)FlexTableManagerTreeEditorModel.FlexTableTreeNodeType.Element );
      }
      finally
      {
        SetAddingFlexTable( false );
      }
      if( GetCancelNewFlexTable() )
      {
        RemoveElement( nodeToCancel );
        SelectedNodeModel = selectedNodeModel;
      }
    }

    /// <summary>
    /// Same sequence as AddFlexTable, using the pipe-node element type.
    /// </summary>
    private void AddPipeNodeFlexTable()
    {
      SetAddingFlexTable( true );

      ITreeNodeModel selectedNodeModel = SelectedNodeModel;
      try
      {
        SetCancelNewFlexTable(false, null);

        AddElement(GetParentNodeModel(SelectedNodeModel), (int)FlexTableManagerTreeEditorModel.FlexTableTreeNodeType.PipeNodeTableElement);
      }
      finally
      {
        SetAddingFlexTable(false);
      }
      if (GetCancelNewFlexTable())
      {
        RemoveElement(nodeToCancel);
        SelectedNodeModel = selectedNodeModel;
      }
    }

    /// <summary>
    /// Same sequence as AddFlexTable, using the node-connected-pipe element type.
    /// </summary>
    private void AddNodeConnectedPipeFlexTable()
    {
      SetAddingFlexTable(true);

      ITreeNodeModel selectedNodeModel = SelectedNodeModel;
      try
      {
        SetCancelNewFlexTable(false, null);

        AddElement(GetParentNodeModel(SelectedNodeModel), (int)FlexTableManagerTreeEditorModel.FlexTableTreeNodeType.NodeConnectedPipeTableElement);
      }
      finally
      {
        SetAddingFlexTable(false);
      }
      if (GetCancelNewFlexTable())
      {
        RemoveElement(nodeToCancel);
        SelectedNodeModel = selectedNodeModel;
      }
    }

    private void SetAddingFlexTable( bool value )
    {
      this.addingFlexTable = value;
    }

    /// <summary>
    /// Ignores projects other than the current one. Otherwise it drops the cached roots and raises
    /// a Reset, so the next GetRootTreeNodeModels call builds them again.
    /// </summary>
    private void ProjectEventChannel_ProjectOpened( object aobject, ProjectEventArgs apea )
    {
      if( apea.Project != apea.Project.ProjectManager.CurrentProject )
        return;

      m_rootNodes = null;
      OnTreeNodeChanged( new ITreeNodeModel[0], TreeNodeChangedType.Reset );
    }

    /// <summary>
    /// Acts only when there was an old project and the new one is open. The arguments must be
    /// ChangedProjectEventArgs, or the cast throws.
    /// </summary>
    private void projecteventchannel_ProjectChanged( object aobject, ProjectEventArgs apea )
    {
      if( ((ChangedProjectEventArgs)apea).OldProject == null )
        return;
      if( apea.Project != null && apea.Project.IsOpen == true )
      {
        m_rootNodes = null;
        OnTreeNodeChanged( new ITreeNodeModel[0], TreeNodeChangedType.Reset );
      }
    }

    /// <summary>
    /// A null project also clears the cache. With no open project, GetRootTreeNodeModels then
    /// returns an empty array.
    /// </summary>
    private void ProjectEventChannel_ProjectClosed( object aobject, ProjectEventArgs apea )
    {
      if( apea.Project != null && apea.Project != apea.Project.ProjectManager.CurrentProject )
        return;

      m_rootNodes = null;
      OnTreeNodeChanged( new ITreeNodeModel[0], TreeNodeChangedType.Reset );
    }

    /// <summary>
    /// Folders and roots do not raise the column picker; only table elements do.
    /// </summary>
    private void FlexTableManagerTreeEditorModel_TreeNodeAdded(object aobject, TreeNodeAddedEventArgs e)
    {
      if( e.NewNodeModel is FlexTableElementTreeNodeModel )
      {
        OnDisplayFlexTableColumnPicker(e);
      }
    }

    /// <summary>
    /// True for a table tagged multiple-elements whose selected element type is
    /// MULTIPLE_ELEMENT_TYPEID or 0. A tagged table narrowed to one element type therefore uses the
    /// single-argument overload in GetTableEditorModel.
    /// </summary>
    private Boolean IsMultiElementsFlexTable(FlexTableManagerElement aelement)
    {
       return ( ( aelement.IsMultiElementsNodeFlexTable ) && ( ( aelement.SelectedElementTypeID == FlexTableManagerElement.MULTIPLE_ELEMENT_TYPEID ) || ( aelement.SelectedElementTypeID == 0 ) ) );
    }

    /// <summary>
    /// For a selected table element, returns its parent so that new items become siblings. Any
    /// other node, including null, is returned unchanged.
    /// </summary>
    private ITreeNodeModel GetParentNodeModel(ITreeNodeModel aselectedNodeModel)
    {
      FlexTableElementTreeNodeModel elmentTreeNodeModel = aselectedNodeModel as FlexTableElementTreeNodeModel;
      if (elmentTreeNodeModel != null)
      {
        return elmentTreeNodeModel.ParentTreeNodeModel;
      }
      return aselectedNodeModel;
    }

    #endregion
  }
}
