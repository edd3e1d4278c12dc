using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Syrofen.LoadBuilder.Application;

namespace Syrofen.LoadBuilder.Forms.Components
{
    /// <summary>
    /// Summary description for CalculationResultsPreviewWizardPageControl.
    /// </summary>
    public partial class CalculationResultsPreviewWizardPageControl : LoadBuilderPageControlBase
    {
        #region Windows Form Designer Generated Code

        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlNodeResults;
        private System.ComponentModel.Container components = null;

        public CalculationResultsPreviewWizardPageControl()
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary> 
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.flexGridControlNodeResults = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.SuspendLayout();
            // 
            // flexGridControlNodeResults
            // 
            this.flexGridControlNodeResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flexGridControlNodeResults.Location = new System.Drawing.Point(0, 0);
            this.flexGridControlNodeResults.Name = "flexGridControlNodeResults";
            this.flexGridControlNodeResults.Size = new System.Drawing.Size(492, 387);
            this.flexGridControlNodeResults.TabIndex = 0;
            this.flexGridControlNodeResults.TableModel = null;
            // 
            // CalculationResultsPreviewWizardPageControl
            // 
            this.Controls.Add(this.flexGridControlNodeResults);
            this.Name = "CalculationResultsPreviewWizardPageControl";
            this.Size = new System.Drawing.Size(492, 387);
            this.ResumeLayout(false);
        }
          #endregion

        public override bool QueryBackButtonEnable()
        {
            return true;
        }

        public override string HelpKeyword
        {
            get { return "33105"; }
        } 

        protected override void InitializeBindings()
        {
            flexGridControlNodeResults.TableModel = CalculationResultsPreviewPageControlModel.NodeResultManagerTableModel;
        }

        public override bool QueryDeactivate()
        {
            return true;
        }

        private CalculationResultsPreviewPageControlModel CalculationResultsPreviewPageControlModel
        {
            get
            {
                return (CalculationResultsPreviewPageControlModel)LoadBuilderPageControlModel;
            }
        }
   }
}
