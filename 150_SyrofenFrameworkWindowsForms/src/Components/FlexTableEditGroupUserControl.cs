/*
 * Shows one tree view for editing a group of flex tables, with its tree model built by the control
 * model and its icons taken from the shared graphic resources. The tree's selection-changed and
 * selection-edited events are raised again as this control's own events, with this control as the
 * sender. Every context menu the tree requests for a node is emptied. The image list is created in
 * the components container, so disposing the control also frees the icons.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Windows.Forms.Components
{
  public class FlexTableEditGroupUserControl : SyrofenUserControl
  {
    public event TreeNodeSelectionEditedEventHandler TreeNodeSelectionEdited;
    public event TreeNodeSelectionChangedEventHandler TreeNodeSelectionChanged;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    private TreeViewControl treeViewControlEditGroup;

    public FlexTableEditGroupUserControl()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();


    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Only an explicit dispose releases the components container and the image list it owns.
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code


    /// <summary> Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FlexTableEditGroupUserControl));
      this.treeViewControlEditGroup = new Syrofen.Framework.Windows.Forms.Components.TreeViewControl();
      this.SuspendLayout();
      // 
      // treeViewControlEditGroup
      // 
      this.treeViewControlEditGroup.BackColor = System.Drawing.SystemColors.Window;
      this.treeViewControlEditGroup.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
      resources.ApplyResources(this.treeViewControlEditGroup, "treeViewControlEditGroup");
      this.treeViewControlEditGroup.EditAfterAdd = true;
      this.treeViewControlEditGroup.Name = "treeViewControlEditGroup";
      this.treeViewControlEditGroup.ReflectChildOrder = false;
      this.treeViewControlEditGroup.TreeModel = null;
      this.treeViewControlEditGroup.TreeViewImageList = null;
      this.treeViewControlEditGroup.TreeNodeSelectionChanged += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(this.treeViewControlEditGroup_TreeNodeSelectionChanged);
      this.treeViewControlEditGroup.TreeNodeSelectionEdited += new Syrofen.Framework.Adapting.TreeNodeSelectionEditedEventHandler(this.treeViewControlEditGroup_TreeNodeSelectionEdited);
      this.treeViewControlEditGroup.TreeNodeMenuRequested += new Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuRequestedHandler(this.treeViewControlEditGroup_TreeNodeMenuRequested);
      // 
      // FlexTableEditGroupUserControl
      // 
      this.Controls.Add(this.treeViewControlEditGroup);
      this.Name = "FlexTableEditGroupUserControl";
      resources.ApplyResources(this, "$this");
      this.ResumeLayout(false);
    }
    #endregion

    protected override void InitializeBindings()
    {
      // The null argument goes straight to the model factory. The cast in the model property
      // throws if the bound model is of another type.
      treeViewControlEditGroup.InitializeTree( FlexTableEditGroupUserControlModel.NewTreeEditorModel(null) );
    }

    protected override void InitializeEvents()
    {
    }
    protected override void DisposeEvents()
    {
    }
    protected override void InitializeVisually()
    {
      // The designer leaves components null, so it is created here. That way the image list is
      // owned by it and disposed with the control.
      if( components == null )
        components = new Container();

      ImageList il = new ImageList( components );
      // The icons are added in a fixed order, so positions 0 to 6 are their indices. Inserting or
      // reordering one shifts every later index. Each cast throws if a resource is not an Icon.
      il.Images.Add( (Icon)( Syrofen.Support.Support.GraphicResourceManager.Current[ "flextable" ] ) );
      il.Images.Add( (Icon)( Syrofen.Support.Support.GraphicResourceManager.Current[ "flextables" ] ) );
      il.Images.Add( (Icon)( Syrofen.Support.Support.GraphicResourceManager.Current[ "flextablesshared" ] ) );
      il.Images.Add( (Icon)( Syrofen.Support.Support.GraphicResourceManager.Current[ "folderclosed" ] ) );

      il.Images.Add( (Icon)( Syrofen.Support.Support.GraphicResourceManager.Current[ "flextableprotected" ] ) );
      il.Images.Add( (Icon)(Syrofen.Support.Support.GraphicResourceManager.Current[ "flextabledisabled" ] ) );
      il.Images.Add( (Icon)( Syrofen.Support.Support.GraphicResourceManager.Current[ "unavailable" ] ) );

      treeViewControlEditGroup.TreeViewImageList = il;
    }
    protected override void InitializeText()
    {
    }
    protected override void RefreshBoundControls()
    {
    }

    #region Event Raisers

    void OnTreeNodeSelectionEdited( TreeNodeSelectionEditedEventArgs e )
    {
      // This check keeps the call from failing when nobody has subscribed.
      if ( TreeNodeSelectionEdited != null )
        TreeNodeSelectionEdited( this, e );
    }
    void OnTreeNodeSelectionChanged( TreeNodeSelectionChangedEventArgs e )
    {
      if ( TreeNodeSelectionChanged != null )
        TreeNodeSelectionChanged( this, e );
    }
    #endregion

    private void treeViewControlEditGroup_TreeNodeMenuRequested( object aobject, TreeNodeMenuEventArgs e )
    {
      // Clearing the items leaves no menu entries for any node in this tree.
      e.ContextMenu.MenuItems.Clear();
    }

    Syrofen.Framework.Application.FlexTableEditGroupUserControlModel FlexTableEditGroupUserControlModel
    {
      get { return (Syrofen.Framework.Application.FlexTableEditGroupUserControlModel)UserControlModel; }
    }


    #region Event receivers
    private void treeViewControlEditGroup_TreeNodeSelectionChanged( object aobject, Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs e )
    {
      // The tree's arguments are passed on unchanged, but the sender becomes this control.
      OnTreeNodeSelectionChanged( e );
    }

    private void treeViewControlEditGroup_TreeNodeSelectionEdited( object aobject, Syrofen.Framework.Adapting.TreeNodeSelectionEditedEventArgs e )
    {
      OnTreeNodeSelectionEdited( e );
    }
    #endregion



  }

}
