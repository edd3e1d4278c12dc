/*
 * A dialog form that hosts one axis options control, which it builds in code rather than in the
 * designer method. The constructor works in a fixed order. First the designer code applies the
 * form's size, icon, help settings and caption from resources. Next, help is wired to the model's
 * help id. Then the caption is replaced by localized text looked up by the form's name. Last, the
 * child control is created and added. No bindings or events are wired, so the overrides for them
 * are empty.
 */
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Forms
{
   public class AxisOptionsForm : SyrofenForm
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private Syrofen.Drawing.Control.Components.AxisOptionsControl m_AxisOptionsControl;
      /// <summary>
      /// Nothing in this form assigns a container, so this stays null and Dispose skips it.
      /// </summary>
      private System.ComponentModel.Container components = null;

      /// <summary>
      /// InitializeComponent must run first, because it sets Name, and InitializeLabels uses Name
      /// as its text key.
      /// </summary>
      public AxisOptionsForm( AxisOptionsFormModel formmodel )
         : base( formmodel )
      {
         //
         // Required designer support
         //
         InitializeComponent();
         
         InitializeHelpEx( this, formmodel.HelpId );
         //
         // Initialize label text
         //
         InitializeLabels();
         LoadAxisOptionsForm();
      }

      /// <summary>
      /// Creates the options control at the form's top-left corner with a fixed size of 280 by 216
      /// and adds it to Controls. Each call creates and adds a new control and replaces the field.
      /// </summary>
      public void LoadAxisOptionsForm()
      {
         m_AxisOptionsControl = new Syrofen.Drawing.Control.Components.AxisOptionsControl();
         // 
         // m_AxisOptionsControl
         // 
         this.m_AxisOptionsControl.SyrofenContainerControlModel = null;
         this.m_AxisOptionsControl.Location = new System.Drawing.Point( 0, 0 );
         this.m_AxisOptionsControl.Name = "m_AxisOptionsControl";
         this.m_AxisOptionsControl.Size = new System.Drawing.Size( 280, 216 );
         this.m_AxisOptionsControl.TabIndex = 0;
         this.Controls.Add( this.m_AxisOptionsControl );
      }

      protected override void Dispose( bool disposing )
      {
         if ( disposing )
         {
            if ( components != null )
            {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }
      #region Bind fields
      protected override void InitializeBindings()
      {
      }
      #endregion
      protected void InitializeLabels()
      {
         // The key is the Name that InitializeComponent sets ("AxisOptionsForm"), so this
         // localized caption replaces the resource caption.
         Text = Syrofen.Support.Support.TextManager.Current[Name];
      }
      protected override void InitializeEvents()
      {
      }

      protected override void DisposeEvents()
      {
      }
      /// <summary>
      /// A private wrapper that reads and writes the same field as LoadAxisOptionsForm.
      /// </summary>
      private Syrofen.Drawing.Control.Components.AxisOptionsControl AxisOptionsControl
      {
         get
         {
            return m_AxisOptionsControl;
         }
         set
         {
            m_AxisOptionsControl = value;
         }
      }


      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AxisOptionsForm));
         this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
         this.AccessibleName = resources.GetString("$this.AccessibleName");
         this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
         this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
         this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
         this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
         this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
         this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
         this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
         this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
         this.FormBorderStyle = FormBorderStyle.FixedDialog;
         helpProviderSyrofenForm.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
         helpProviderSyrofenForm.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
         helpProviderSyrofenForm.SetHelpString(this, resources.GetString("$this.HelpString"));
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
         this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
         this.MaximizeBox = false;
         this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
         this.MinimizeBox = false;
         this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
         this.Name = "AxisOptionsForm";
         this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
         helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
         this.ShowInTaskbar = false;
         this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
         this.Text = resources.GetString("$this.Text");
      }
      #endregion
   }
}
