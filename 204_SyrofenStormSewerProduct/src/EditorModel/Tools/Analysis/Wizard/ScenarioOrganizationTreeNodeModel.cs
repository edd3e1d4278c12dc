/*
 * One node of the scenario organization tree, holding a display label plus the return period and
 * duration it stands for. A node with identifier 1 reports children. GetChildren builds them on
 * demand with identifiers 2 to 5, so those children report none. Every edit, drop, add and remove
 * permission is false, and each node starts expanded.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;

namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard
{
    public class ScenarioOrganizationTreeNodeModel : TreeNodeModelBaseEx
    {
        #region Constructors (2) 

        /// <summary>
        /// Children are built with this form, which leaves ReturnPeriod and Duration at 0; their
        /// identifier isn't 1, so HasChildren is false for them.
        /// </summary>
        public ScenarioOrganizationTreeNodeModel(int atype, object aidentifier, TreeNodeModelBaseEx aparent, string label)
            : this(atype, aidentifier, aparent, label, 0, 0)
        { }

        public ScenarioOrganizationTreeNodeModel(int atype, object aidentifier, TreeNodeModelBaseEx aparent, string label, int returnPeriod, int duration)
            : base(atype, aidentifier, aparent)
        {
            Label = label;
            ReturnPeriod = returnPeriod;
            Duration = duration;
        }

        #endregion Constructors 

        #region Properties (8) 

        public override bool AllowDrop(TreeNodeModelBaseEx anodeModel)
        {
            return false;
        }

        public override bool AllowEdit
        {
            get { return false; }
        }

        public override bool AllowLabelEdit
        {
            get { return false; }
        }

        public override bool AllowNew
        {
            get { return false; }
        }

        public override bool AllowRemove
        {
            get
            {
                return false;
            }
        }

        public override bool HasChildren
        {
            // Identifier is unboxed to int, so it must hold an int or this cast throws. Roots are
            // created with 1 and children with 2 to 5.
            get { return (int)Identifier == 1; }
        }

        public override int ImageIndex
        {
            get
            {
                return 0;
            }
        }

        public override bool InitiallyExpanded
        {
            // Every node opens expanded, which fits the editor model's SetExpanded storing
            // nothing.
            get { return true; }
        }

        public override string Label
        {
            get;
            set;
        }

        #endregion Properties 

        #region Methods (2) 

        /// <summary>
        /// Each call counts on from the node's own values without changing them, so every call
        /// yields the same children. A root with duration 1 yields durations 2 to 5.
        /// </summary>
        public override TreeNodeModelBaseEx[] GetChildren()
        {
            List<TreeNodeModelBaseEx> treeNodeModels = new List<TreeNodeModelBaseEx>();

            // Type holds the ScenarioOrganizationType value passed as an int, so the layout chosen
            // in the editor model decides the branch.
            if (Type == (int)ScenarioOrganizationType.ProfileReturnPeriod)
            {
                // Only the return period 1 group gets the three extra children. With ReturnPeriod
                // 1 and Duration 1 the children show durations 2, 3, 4 and 5; with ReturnPeriod 2
                // and Duration 1 there is just duration 2.
                bool isAddDurationSibling = ReturnPeriod == 1;
                // The local copy is pre-incremented inside each label call, so the first child
                // shows Duration + 1 and each later child one more.
                int duration = Duration;
                treeNodeModels.Add(new ScenarioOrganizationTreeNodeModel(Type, 2, this,
                    TextManager.Current["ScenarioWizard_Organization_ReturnPeriodDuration", ReturnPeriod.ToString(), (++duration).ToString()]));
                if (isAddDurationSibling)
                {
                    treeNodeModels.Add(new ScenarioOrganizationTreeNodeModel(Type, 3, this,
                        TextManager.Current["ScenarioWizard_Organization_ReturnPeriodDuration", ReturnPeriod.ToString(), (++duration).ToString()]));
                    treeNodeModels.Add(new ScenarioOrganizationTreeNodeModel(Type, 4, this,
                        TextManager.Current["ScenarioWizard_Organization_ReturnPeriodDuration", ReturnPeriod.ToString(), (++duration).ToString()]));
                    treeNodeModels.Add(new ScenarioOrganizationTreeNodeModel(Type, 5, this,
                        TextManager.Current["ScenarioWizard_Organization_ReturnPeriodDuration", ReturnPeriod.ToString(), (++duration).ToString()]));
                }
            }
            else
            {
                // Mirrors the branch above with the roles swapped. Duration 1 yields return
                // periods 2 to 5, Duration 2 yields only return period 2, and labels pass the
                // duration first.
                bool isAddDurationSibling = Duration == 1;
                int returnPeriod = ReturnPeriod;
                treeNodeModels.Add(new ScenarioOrganizationTreeNodeModel(Type, 2, this,
                    TextManager.Current["ScenarioWizard_Organization_DurationReturnPeriod", Duration.ToString(), (++returnPeriod).ToString()]));
                if (isAddDurationSibling)
                {
                    treeNodeModels.Add(new ScenarioOrganizationTreeNodeModel(Type, 3, this,
                        TextManager.Current["ScenarioWizard_Organization_DurationReturnPeriod", Duration.ToString(), (++returnPeriod).ToString()]));
                    treeNodeModels.Add(new ScenarioOrganizationTreeNodeModel(Type, 4, this,
                        TextManager.Current["ScenarioWizard_Organization_DurationReturnPeriod", Duration.ToString(), (++returnPeriod).ToString()]));
                    treeNodeModels.Add(new ScenarioOrganizationTreeNodeModel(Type, 5, this,
                        TextManager.Current["ScenarioWizard_Organization_DurationReturnPeriod", Duration.ToString(), (++returnPeriod).ToString()]));
                }
            }

            return treeNodeModels.ToArray();
        }

        /// <summary>
        /// These values belong to the node; GetChildren counts on from them without changing them.
        /// </summary>
        private int Duration
        {
            get;
            set;
        }

        private int ReturnPeriod
        {
            get;
            set;
        }

        #endregion Methods 
    }
}
