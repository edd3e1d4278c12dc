/*
 * Supplies a fixed, read-only tree for the scenario wizard. It is ordered either by return period
 * then duration or by duration then return period, depending on ScenarioOrganizationType.
 * GetRootTreeNodeModels builds two root nodes whose labels come from TextManager format strings,
 * and each ScenarioOrganizationTreeNodeModel then produces its own children. Adding, removing,
 * dropping, checking, relabeling and committing do nothing, and IsDirty is always false, so the
 * tree never changes any data. Reset raises a Reset change so listeners can fetch the roots again
 * after ScenarioOrganizationType changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
	
namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard
{
	[Serializable()]
	public class ScenarioOrganizationTreeEditorModel : TreeEditorModelBaseEx
	{
		#region Constructors (1) 

		/// <summary>
		/// Initializes a new instance of the <see cref="ScenarioOrganizationTreeEditorModel"/> class.
		/// </summary>
		public ScenarioOrganizationTreeEditorModel() : base(null)
        {
            // Defaults to the return-period-first layout; any other value takes the else branch in
            // GetRootTreeNodeModels.
            ScenarioOrganizationType = ScenarioOrganizationType.ProfileReturnPeriod;
		}
		#endregion Constructors 

		#region Properties (5) 

        public ScenarioOrganizationType ScenarioOrganizationType { get; set; }

        public override bool IsDirty
        {
            get { return false; }
        }

        public override string Label
        {
            get { return "Scenario Organization"; }
        }

        public override bool SupportsCheckBoxes
        {
            get { return false; }
        }

        public override bool SupportsDragDrop
        {
            get { return false; }
        }

		#endregion Properties 

		#region Methods (12) 

        public void Reset()
        {
            // The empty node array combined with the Reset type marks a whole-tree change rather
            // than a change to particular nodes.
            OnTreeNodeChanged(new ITreeNodeModel[] { }, TreeNodeChangedType.Reset);
        }
        // Public Methods (6)

        /// <summary>
        /// Gets the command item for the add command.
        /// </summary>
        /// <param name="aparentNodeModelOrNull">A parent tree node model or null.</param>
        /// <returns></returns>
        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
        {
            return null;
        }

        /// <summary>
        /// Commits the editor model; nothing is committed.
        /// </summary>
        public override int Commit()
        {
            return 0;
        }

        public override bool GetChecked(ITreeNodeModel anodeModel)
        {
            return false;
        }

		/// <summary>
		/// Gets the scenario organization root TreeNodeModel collection
		/// </summary>
		/// <returns></returns>
		public override ITreeNodeModel[] GetRootTreeNodeModels()
		{
            // Both roots get identifier 1, which makes HasChildren true for each. In
            // ProfileReturnPeriod the roots carry return period and duration of (1,1) and (2,1);
            // in the other layout they carry (1,1) and (1,2). For example, the first
            // ProfileReturnPeriod root later yields four children and the second yields one.
            List<ITreeNodeModel> arrModels = new List<ITreeNodeModel>();

            if (ScenarioOrganizationType == ScenarioOrganizationType.ProfileReturnPeriod)
            {
                // The two label arguments follow the key's order, return period then duration, and
                // match the returnPeriod and duration passed after them.
                arrModels.Add(new ScenarioOrganizationTreeNodeModel((int)ScenarioOrganizationType, 1, null,
                    TextManager.Current["ScenarioWizard_Organization_ReturnPeriodDuration", 1.ToString(), 1.ToString()], 1, 1));
                arrModels.Add(new ScenarioOrganizationTreeNodeModel((int)ScenarioOrganizationType, 1, null,
                    TextManager.Current["ScenarioWizard_Organization_ReturnPeriodDuration", 2.ToString(), 1.ToString()], 2, 1));
            }
            else
            {
                // Here the label arguments are duration then return period, so the second root's
                // label gets 2 first while its constructor receives returnPeriod 1 and duration 2.
                arrModels.Add(new ScenarioOrganizationTreeNodeModel((int)ScenarioOrganizationType, 1, null,
                    TextManager.Current["ScenarioWizard_Organization_DurationReturnPeriod", 1.ToString(), 1.ToString()], 1, 1));
                arrModels.Add(new ScenarioOrganizationTreeNodeModel((int)ScenarioOrganizationType, 1, null,
                    TextManager.Current["ScenarioWizard_Organization_DurationReturnPeriod", 2.ToString(), 1.ToString()], 1, 2));
            }

            return arrModels.ToArray();
        }

        /// <summary>
        /// Expansion state isn't stored here; nodes report InitiallyExpanded instead.
        /// </summary>
        public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
        {
        }

        // Protected Methods (6)

        protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
        {
            return null;
        }

        protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
        {
        }

        protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
        {
            return false;
        }

        protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
        {
        }

        protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
        {
            return false;
        }

        /// <summary>
        /// Accepts any label, but label edits still change nothing because SetLabelBasic returns
        /// false.
        /// </summary>
        protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
        {
            return true;
        }

		#endregion Methods 

        /// <summary>
        /// No root can be added, so the roots are only those built by GetRootTreeNodeModels.
        /// </summary>
        protected override bool AllowNewRoot
        {
            get
            {
                return false;
            }
        }
    }
}
