/*
 * Tree node for a single pond design worksheet, identified by its integer worksheet id. Each call
 * to GetChildren builds six fresh step nodes, passing its own id and itself as their parent.
 * Unlike the other PondMaker nodes, it starts expanded and allows label editing and removal. Its
 * label is never served from here; reading it throws, so the text has to come from elsewhere.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.EditorModel.PondMaker
{
    public class PondMakerWorksheetTreeNodeModel : PondMakerTreeNodeModelBase
    {
        public PondMakerWorksheetTreeNodeModel(object worksheetid, PondMakerWorksheetTreeNodeModel parent) : base(worksheetid, parent)
        {
        }

        public int WorksheetId
        {
            // The cast expects the constructor's identifier to be a boxed int; any other boxed
            // type throws InvalidCastException here and in GetChildren.
            get {return (int)Identifier;}
        }

        public override PondMakerTreeNodeModelType NodeModelType
        {
            get {return PondMakerTreeNodeModelType.Worksheet;}
        }

        #region TreeNodeModelBaseEx Implementation

        public override string Label
        {
            // Tree code must not read this property for a worksheet; the setter also discards
            // values even though AllowLabelEdit is true.
            get { throw new InvalidOperationException("Handled by PondMakerTreeEditorModel::GetLabel()"); }
            set { }
        }

        public override bool HasChildren
        {
            // This builds the whole child array just to count it; GetChildren always returns six
            // nodes, so the result is always true.
            get { return GetChildren().Length != 0; }
        }

        public override TreeNodeModelBaseEx[] GetChildren()
        {
            // New node objects are made on every call, so references from one call never match
            // those from another; the array runs Step1 through Step6.
            TreeNodeModelBaseEx[] nodeModels = new PondMakerStepTreeNodeModelBase[] {
                new PondMakerStep1_DesignScenariosTreeNodeModel(WorksheetId, this),
                new PondMakerStep2_StorageEstimateTreeNodeModel(WorksheetId, this),
                new PondMakerStep3_PondDimensionsTreeNodeModel(WorksheetId, this),
                new PondMakerStep4_OutletDesignTreeNodeModel(WorksheetId, this),
                new PondMakerStep5_RoutingTreeNodeModel(WorksheetId, this),
                new PondMakerStep6_CompletedTreeNodeModel(WorksheetId, this)
            };

            return nodeModels;
        }

        public override bool InitiallyExpanded
        {
            get { return true; }
        }

        public override bool AllowEdit
        {
            get { return false; }
        }

        public override bool AllowLabelEdit
        {
            get { return true; }
        }

        public override bool AllowRemove
        {
            get { return true; }
        }

        public override int ImageIndex
        {
            get
            {
                // Index 0 sets worksheets apart from step nodes, which use 1 or 2.
                return 0;
            }
        }

        #endregion
    }
}
