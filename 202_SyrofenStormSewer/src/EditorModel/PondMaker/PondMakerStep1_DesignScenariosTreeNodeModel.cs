/*
 * Defines six leaf tree nodes, one for each step of a pond design worksheet, each built with the
 * worksheet id and the worksheet node as parent. The classes differ only in the
 * PondMakerTreeNodeModelType value they report as NodeModelType. The step base turns that value
 * into the node's label through a text lookup. All six override CanBeVisited to return true, so
 * the step base gives each of them image index 1 and never index 2.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewer.EditorModel.PondMaker
{
    /// <summary>
    /// When these nodes are created by the worksheet's GetChildren, every sibling gets the same
    /// worksheet id as identifier, so the siblings are told apart only by NodeModelType.
    /// </summary>
    public class PondMakerStep1_DesignScenariosTreeNodeModel : PondMakerStepTreeNodeModelBase
    {
        public PondMakerStep1_DesignScenariosTreeNodeModel(object identifier, PondMakerWorksheetTreeNodeModel parent) : base(identifier, parent)
        {
        }

        public override PondMakerTreeNodeModelType NodeModelType
        {
            // The enum member name, Step1_DesignScenarios, is also the key the base Label property
            // looks up in TextManager, so renaming the member changes the label text that is
            // found.
            get { return PondMakerTreeNodeModelType.Step1_DesignScenarios; }
        }

        /// <summary>
        /// Returning true keeps this node on image index 1 in the base ImageIndex getter; returning
        /// false would switch it to index 2.
        /// </summary>
        public override bool CanBeVisited()
        {
            return true;
        }
    }

    public class PondMakerStep2_StorageEstimateTreeNodeModel : PondMakerStepTreeNodeModelBase
    {
        public PondMakerStep2_StorageEstimateTreeNodeModel(object identifier, PondMakerWorksheetTreeNodeModel parent)
            : base(identifier, parent)
        {
        }

        public override PondMakerTreeNodeModelType NodeModelType
        {
            get { return PondMakerTreeNodeModelType.Step2_StorageEstimate; }
        }

        /// <summary>
        /// The same override appears in every step class here; each step can decide its own answer
        /// without touching the shared base.
        /// </summary>
        public override bool CanBeVisited()
        {
            return true;
        }
    }

    public class PondMakerStep3_PondDimensionsTreeNodeModel : PondMakerStepTreeNodeModelBase
    {
        public PondMakerStep3_PondDimensionsTreeNodeModel(object identifier, PondMakerWorksheetTreeNodeModel parent)
            : base(identifier, parent)
        {
        }

        public override PondMakerTreeNodeModelType NodeModelType
        {
            get { return PondMakerTreeNodeModelType.Step3_PondDimensions; }
        }

        public override bool CanBeVisited()
        {
            return true;
        }
    }

    public class PondMakerStep4_OutletDesignTreeNodeModel : PondMakerStepTreeNodeModelBase
    {
        public PondMakerStep4_OutletDesignTreeNodeModel(object identifier, PondMakerWorksheetTreeNodeModel parent)
            : base(identifier, parent)
        {
        }

        public override PondMakerTreeNodeModelType NodeModelType
        {
            get { return PondMakerTreeNodeModelType.Step4_OutletDesign; }
        }

        public override bool CanBeVisited()
        {
            return true;
        }
    }

    public class PondMakerStep5_RoutingTreeNodeModel : PondMakerStepTreeNodeModelBase
    {
        public PondMakerStep5_RoutingTreeNodeModel(object identifier, PondMakerWorksheetTreeNodeModel parent)
            : base(identifier, parent)
        {
        }

        public override PondMakerTreeNodeModelType NodeModelType
        {
            get { return PondMakerTreeNodeModelType.Step5_Routing; }
        }

        public override bool CanBeVisited()
        {
            return true;
        }
    }

    public class PondMakerStep6_CompletedTreeNodeModel : PondMakerStepTreeNodeModelBase
    {
        public PondMakerStep6_CompletedTreeNodeModel(object identifier, PondMakerWorksheetTreeNodeModel parent)
            : base(identifier, parent)
        {
        }

        public override PondMakerTreeNodeModelType NodeModelType
        {
            // Step6_Completed is the last entry in the worksheet's child array, after
            // Step5_Routing.
            get { return PondMakerTreeNodeModelType.Step6_Completed; }
        }

        public override bool CanBeVisited()
        {
            return true;
        }
    }
}
