/*
 * A user control that shows a read-only rich-text message. Its setup creates the text box, and
 * loading a model fills it with a bold header and a body, both looked up by key through
 * TextManager.
 */
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Grid;
using System.ComponentModel;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.Framework.Support;
using System.Drawing;
using System.ComponentModel.Design;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Framework.Windows.Forms.Reporting;

namespace Syrofen.StormSewer.Components.StormEvents
{
    public class IDFStormEventUserControl : IDFStormEventUserControlBase
    {
        System.Windows.Forms.RichTextBox richTextBoxMessage;

        private System.ComponentModel.Container components = null;

        public IDFStormEventUserControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IDFStormEventUserControl));

            this.richTextBoxMessage = new System.Windows.Forms.RichTextBox();

            this.SuspendLayout();

            //----------
            // richTextBoxMessage
            //----------
            this.richTextBoxMessage.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.richTextBoxMessage, "richTextBoxMessage");
            this.richTextBoxMessage.Name = "richTextBoxMessage";
            this.richTextBoxMessage.ReadOnly = true;
            this.richTextBoxMessage.ShowSelectionMargin = true;

            // IDFStormEventUserControl

            this.Controls.Add(this.richTextBoxMessage);
            this.Name = "IDFStormEventUserControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        public override void LoadUserControl(Syrofen.Framework.Application.SyrofenContainerControlModel amodelUserControl)
        {
            base.LoadUserControl(amodelUserControl);

            // The RTF prefix sets Arial as the default font at \fs20, which is in half-points, so
            // 10 pt. The header text sits between \b and \b0, so only it is bold, and the two \par
            // leave a blank line before the body.
            string szFontHeader = @"{\rtf1\deff0{\fonttbl{\f0\fswiss\fcharset0 Arial;}}\uc1\f0\fs20\b " + TextManager.Current["StormDataEditorRichTextHeader", new string[0]] + @"\b0\par\par ";
            // The closing "}" ends the group opened by "{\rtf1" in the prefix, so the body text
            // must go between them.
            this.richTextBoxMessage.Rtf = szFontHeader + TextManager.Current["StormDataMessage", new string[0]] + "}";
        }
    }
}
