/*
 * Abstract base for nodes in the SCADA connect simulator tree. Each node keeps the project and
 * owning tree model passed at construction. CollectionRowID starts at -1 until a subclass sets a
 * row. Baseline scenario and calculation options IDs are fetched from the tree model on every
 * read. Subclasses supply committing, checking, adding, removing and zooming, and the node image
 * follows the checked state through GetIsEnabled.
 */
using System.Collections.Generic;
using System.Drawing;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.EditorModel.SCADA.UI;


namespace Syrofen.Water.Forms.EditorModel.SCADA.UI
{
   public abstract class SCADAConnectSimulatorTreeNodeModelBase : TreeNodeModelBaseEx, ITreeEditorModelEx
   {
      protected IDomainProject Project { get; private set; }
      protected SCADAConnectSimulatorTreeEditorModel TreeModel { get; private set; }

      public SCADAConnectSimulatorTreeNodeModelBase(int type, object identifier, IDomainProject project, 
                              SCADAConnectSimulatorTreeEditorModel treeModel, SCADAConnectSimulatorTreeNodeModelBase parent)
         : base(type, identifier, parent)
      {
         Project = project;
         TreeModel = treeModel;
         // -1 means no collection row is bound; only subclasses can change it, through the
         // protected setter.
         CollectionRowID = -1;
      }

      #region Public Methods
      public abstract void Commit();

      public abstract ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull);

      public abstract ITreeNodeModel Add(int nodeType);

      public abstract bool Remove();

      public abstract void Highlight(bool onOff);

      public abstract bool CanZoom();

      public abstract void ZoomTo();

      public abstract bool GetChecked();

      public abstract bool SetChecked(bool aboolChecked);

      public virtual Color GetForeColor(ITreeNodeModel anodeModel)
      {
         return SystemColors.WindowText;
      }

      public override string ToString()
      {
         return Label;
      }

      public ITreeNodeModel[] GetNodePath()
      {
         var nodePath = new List<ITreeNodeModel>();

         // Walks Parent links up to the root and inserts each node at index 0, so the root comes
         // first. For example, a node two levels below the root yields [root, parent, this].
         for (TreeNodeModelBaseEx currentNode = this; currentNode != null; currentNode = currentNode.Parent)
         {
            nodePath.Insert(0, currentNode);
         }

         return nodePath.ToArray();
      }

      public override bool AllowDrop(TreeNodeModelBaseEx anodeModel)
      {
         return false;
      }

      public virtual void Reset()
      {
      }
      
      public virtual void SetPosition(int position)
      {
      }

      public virtual void Refresh()
      {
      }

      #endregion Public Methods

      #region Protected Methods

      /// <summary>
      /// By default a node counts as enabled exactly when it is checked; this choice drives
      /// ImageIndex.
      /// </summary>
      protected virtual bool GetIsEnabled()
      {
         return GetChecked();
      }

      protected string GetDomainElementLabel(int id)
      {
         // The cast requires the project's DomainDataSet to also implement IDomainDataSetSearch.
         return ((IDomainDataSetSearch)Project.DomainDataSet).GetLabelForDomainElementID(id);
      }

      #endregion ProtectedMethods

      #region Properties

      public abstract SCADAConnectNodeType SCADAConnectNodeType { get; }

      protected abstract int EnabledImageIndex { get; }

      protected abstract int DisabledImageIndex { get; }

      /// <summary>
      /// Evaluated on each read, so a change to the checked state shows the other image without
      /// rebuilding the node.
      /// </summary>
      public override int ImageIndex
      {
         get
         {
            if (GetIsEnabled())
               return EnabledImageIndex;
            else
               return DisabledImageIndex;
         }
      }

      /// <summary>
      /// Not cached: each read asks the tree model again, and so does CalculationOptionsID below.
      /// </summary>
      public int BaselineScenarioID 
      {
         get { return TreeModel.GetBaselineScenarioID(); }
      }

      public int CalculationOptionsID  
      {
         get { return TreeModel.GetActiveCalculationOptionsId(); }
      }

      public int CollectionRowID { get; protected set; }

      public override bool InitiallyExpanded
      {
         get { return false; }
      }

      public virtual string ElementLabel 
      {
         get { return string.Empty; }
      }

      /// <summary>
      /// Row child nodes read and position this table model through their parent node.
      /// </summary>
      public CollectionElementTableEditorModelBase TableModel { get; set; }

      #endregion Properties
   }
}
