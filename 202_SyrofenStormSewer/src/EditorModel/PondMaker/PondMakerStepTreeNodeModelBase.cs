/*
 * Base for the worksheet step nodes. They are leaves, take their label from localized text keyed
 * by the enum member name of NodeModelType, and pick their icon index from CanBeVisited.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.PondMaker
{
    public abstract class PondMakerStepTreeNodeModelBase : PondMakerTreeNodeModelBase
    {
        public PondMakerStepTreeNodeModelBase(object identifier, PondMakerWorksheetTreeNodeModel parent)
            : base(identifier, parent)
        {
        }

        #region TreeNodeModelBaseEx Implementation

        public override bool HasChildren
        {
            get { return false; }
        }

        public override TreeNodeModelBaseEx[] GetChildren()
        {
            // HasChildren returns false, so tree code that checks it before asking for children
            // never reaches this throw.
            throw new InvalidOperationException("Should never get called.");
        }

        public override int ImageIndex
        {
            get
            {
                // Index 2 marks a step that cannot be visited, and index 1 marks one that can; the
                // worksheet node itself uses 0.
                if (! CanBeVisited())
                {
                    return 2;
                }

                return 1;
            }
        }

        public override string Label
        {
            get
            {
                // For Step3_PondDimensions this gives the string "Step3_PondDimensions", which is
                // then used as the TextManager key.
                string keytext = Enum.GetName(typeof(PondMakerTreeNodeModelType), NodeModelType);

                return TextManager.Current[keytext];
            }
            // Assignments are discarded, so a step label always comes from the lookup.
            set { }
        }

        #endregion

        public virtual bool CanBeVisited()
        {
            return true;
        }
    }
}
