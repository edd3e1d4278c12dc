/*
 * Defines the node types for the response picker tree. The base node has a fixed label and an
 * optional parent link, with a null parent marking a root. The active-response variant differs
 * only in its image index, and the scenario node takes its label from localized text.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.EditorModel
{
    public class ResponseTreeNodeModel : TreeNodeModelBase
    {
        public ResponseTreeNodeModel(int atype, Object aidentifier, string label, ResponseTreeNodeModel parentNodeModel)
            : base(atype, aidentifier)
        {
            // The label is captured once here and never changes, so DisplayLabel always returns
            // the construction-time text.
            m_Label = label;
            ParentTreeNodeModel = parentNodeModel;
        }

        /// <summary>
        /// 0 for no active response
        /// 1 for active response
        /// </summary>
        public virtual int ImageIndex { get { return 0; } }

        public ResponseTreeNodeModel ParentTreeNodeModel { get; private set; }
        public string DisplayLabel { get { return m_Label; } }

        private string m_Label = String.Empty;
    }

    public class ActiveResponseTreeNodeModel : ResponseTreeNodeModel
    {
        public ActiveResponseTreeNodeModel(int atype, Object aidentifier, string label, ResponseTreeNodeModel parentNodeModel)
            : base(atype, aidentifier, label, parentNodeModel)
        {
        }

        /// <summary>
        /// Returning 1 selects the second image, so active responses are drawn differently from
        /// plain ones in the picker.
        /// </summary>
        public override int ImageIndex { get { return 1;} }
    }

    public class CurrentScenarioTreeNodeModel : ScenarioTreeNodeModel
    {
        public CurrentScenarioTreeNodeModel(int atype, Object aidentifier)
            :base(atype, aidentifier)
        {
        }

        /// <summary>
        /// The text is looked up on every read through the current text manager rather than stored.
        /// </summary>
        public String Label { get { return TextManager.Current["currentScenario"]; } }
    }
}
