/*
 * Hosts the looping and frame-increment options for a ScenarioAnimationControl inside an options
 * form. The caller must run LoadScenarioAnimationControlOptions after construction: it sets the
 * captions, stores the animation control and owning form, attaches the handlers and shows the
 * current settings. After that, each radio click, slider move or close click goes straight back to
 * the animation control or the form. Dispose detaches the same handlers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Framework.Windows.Forms.Components
{
  /// <summary>
  /// Options panel for the scenario animation control.
  /// </summary>
  public class ScenarioAnimationControlOptions : SyrofenUserControl
  {
    private System.Windows.Forms.GroupBox groupBoxLooping;
    private System.Windows.Forms.RadioButton radioButtonNoLoop;
    private System.Windows.Forms.RadioButton radioButtonLoop;
    private System.Windows.Forms.RadioButton radioButtonRocker;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.TrackBar trackBarIncrement;
    private System.Windows.Forms.Panel panelIncrement;
    private System.Windows.Forms.Label labelIncrement;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    private System.Windows.Forms.Button buttonClose;
    private ScenarioAnimationControl m_AnimationControl;
    private System.Windows.Forms.Label label1;
    private ScenarioAnimationControlOptionsForm m_ScenarioAnimationControlOptionsForm;

    public ScenarioAnimationControlOptions()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

    }

    /// <summary>
    /// Event handlers are attached only here, after both references are stored, so the handlers
    /// never run before they have targets. Setting Checked or trackBarIncrement.Value in code
    /// raises neither Click nor Scroll, so showing the current values does not send them back to
    /// the animation control.
    /// </summary>
    public void LoadScenarioAnimationControlOptions(ScenarioAnimationControlOptionsForm scenarioAnimationControlOptionsForm, ScenarioAnimationControl scenarioAnimationControl, PlayType currentPlayType, int currentIncrement)
    {
      InitializeLabels();

      m_AnimationControl = scenarioAnimationControl;
      m_ScenarioAnimationControlOptionsForm = scenarioAnimationControlOptionsForm;

      InitializeEvents();

      if (currentPlayType == PlayType.Normal)
      {
        radioButtonNoLoop.Checked = true;
      }
      else if (currentPlayType == PlayType.Loop)
      {
        radioButtonLoop.Checked = true;
      }
      else
      {
        radioButtonRocker.Checked = true;
      }

      // The increment is 1-based, but the slider is 0-based (default Minimum 0, Maximum 9), so
      // increments 1 to 10 map to positions 0 to 9. For example, an increment of 3 becomes
      // position 2.
      currentIncrement -= 1;
      if (currentIncrement >= trackBarIncrement.Minimum && currentIncrement <= trackBarIncrement.Maximum)
      {
        trackBarIncrement.Value = currentIncrement;
      }
      else
      {
        trackBarIncrement.Value = trackBarIncrement.Minimum;
        m_AnimationControl.SetIncrement(trackBarIncrement.Value + 1);
      }

      labelIncrement.Text = m_AnimationControl.GetNewIncrementText();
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

      // Runs whether or not disposing is true, so the handlers are detached in both cases.
      this.DisposeEvents();

      base.Dispose( disposing );
    }


    protected override void InitializeEvents()
    {
      buttonClose.Click += new EventHandler(buttonClose_Click);
      radioButtonNoLoop.Click += new EventHandler(radioButtonNoLoop_Click);
      radioButtonLoop.Click += new EventHandler(radioButtonLoop_Click);
      radioButtonRocker.Click += new EventHandler(radioButtonRocker_Click);
      trackBarIncrement.Scroll += new EventHandler(trackBarIncrement_Scroll);
    }
    /// <summary>
    /// Removing a newly created delegate works because delegates are equal when they have the same
    /// target and method.
    /// </summary>
    protected override void DisposeEvents()
    {
      buttonClose.Click -= new EventHandler(buttonClose_Click);
      radioButtonNoLoop.Click -= new EventHandler(radioButtonNoLoop_Click);
      radioButtonLoop.Click -= new EventHandler(radioButtonLoop_Click);
      radioButtonRocker.Click -= new EventHandler(radioButtonRocker_Click);
      trackBarIncrement.Scroll -= new EventHandler(trackBarIncrement_Scroll);
    }
    protected override void InitializeBindings() { }
    protected void InitializeLabels()
    {
      radioButtonNoLoop.Text = TextManager.Current["scenarioanimationnoloop"];
      radioButtonLoop.Text = TextManager.Current["scenarioanimationloopanimation"];
      radioButtonRocker.Text = TextManager.Current["scenarioanimationrockeranimation"];

      groupBoxLooping.Text = TextManager.Current["scenarioanimationloopingoptions"];
      groupBox1.Text = TextManager.Current["scenarioanimationframeoptions"];
      label1.Text = TextManager.Current["scenarioanimationincrement"];
      buttonClose.Text = TextManager.Current["scenarioanimationlose"];
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScenarioAnimationControlOptions));
      this.radioButtonNoLoop = new System.Windows.Forms.RadioButton();
      this.radioButtonLoop = new System.Windows.Forms.RadioButton();
      this.radioButtonRocker = new System.Windows.Forms.RadioButton();
      this.groupBoxLooping = new System.Windows.Forms.GroupBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.label1 = new System.Windows.Forms.Label();
      this.labelIncrement = new System.Windows.Forms.Label();
      this.panelIncrement = new System.Windows.Forms.Panel();
      this.trackBarIncrement = new System.Windows.Forms.TrackBar();
      this.buttonClose = new System.Windows.Forms.Button();
      this.groupBoxLooping.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.panelIncrement.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.trackBarIncrement)).BeginInit();
      this.SuspendLayout();
      // 
      // radioButtonNoLoop
      // 
      resources.ApplyResources(this.radioButtonNoLoop, "radioButtonNoLoop");
      this.radioButtonNoLoop.Name = "radioButtonNoLoop";
      helpProviderSyrofenForm.SetShowHelp(this.radioButtonNoLoop, ((bool)(resources.GetObject("radioButtonNoLoop.ShowHelp"))));
      // 
      // radioButtonLoop
      // 
      resources.ApplyResources(this.radioButtonLoop, "radioButtonLoop");
      this.radioButtonLoop.Name = "radioButtonLoop";
      helpProviderSyrofenForm.SetShowHelp(this.radioButtonLoop, ((bool)(resources.GetObject("radioButtonLoop.ShowHelp"))));
      // 
      // radioButtonRocker
      // 
      resources.ApplyResources(this.radioButtonRocker, "radioButtonRocker");
      this.radioButtonRocker.Name = "radioButtonRocker";
      helpProviderSyrofenForm.SetShowHelp(this.radioButtonRocker, ((bool)(resources.GetObject("radioButtonRocker.ShowHelp"))));
      // 
      // groupBoxLooping
      // 
      this.groupBoxLooping.Controls.Add(this.radioButtonLoop);
      this.groupBoxLooping.Controls.Add(this.radioButtonNoLoop);
      this.groupBoxLooping.Controls.Add(this.radioButtonRocker);
      this.groupBoxLooping.FlatStyle = System.Windows.Forms.FlatStyle.System;
      resources.ApplyResources(this.groupBoxLooping, "groupBoxLooping");
      this.groupBoxLooping.Name = "groupBoxLooping";
      helpProviderSyrofenForm.SetShowHelp(this.groupBoxLooping, ((bool)(resources.GetObject("groupBoxLooping.ShowHelp"))));
      this.groupBoxLooping.TabStop = false;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Controls.Add(this.labelIncrement);
      this.groupBox1.Controls.Add(this.panelIncrement);
      this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      helpProviderSyrofenForm.SetShowHelp(this.groupBox1, ((bool)(resources.GetObject("groupBox1.ShowHelp"))));
      this.groupBox1.TabStop = false;
      // 
      // label1
      // 
      this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      helpProviderSyrofenForm.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
      // 
      // labelIncrement
      // 
      this.labelIncrement.FlatStyle = System.Windows.Forms.FlatStyle.System;
      resources.ApplyResources(this.labelIncrement, "labelIncrement");
      this.labelIncrement.Name = "labelIncrement";
      helpProviderSyrofenForm.SetShowHelp(this.labelIncrement, ((bool)(resources.GetObject("labelIncrement.ShowHelp"))));
      // 
      // panelIncrement
      // 
      this.panelIncrement.Controls.Add(this.trackBarIncrement);
      resources.ApplyResources(this.panelIncrement, "panelIncrement");
      this.panelIncrement.Name = "panelIncrement";
      helpProviderSyrofenForm.SetShowHelp(this.panelIncrement, ((bool)(resources.GetObject("panelIncrement.ShowHelp"))));
      // 
      // trackBarIncrement
      // 
      resources.ApplyResources(this.trackBarIncrement, "trackBarIncrement");
      this.trackBarIncrement.LargeChange = 1;
      this.trackBarIncrement.Maximum = 9;
      this.trackBarIncrement.Name = "trackBarIncrement";
      helpProviderSyrofenForm.SetShowHelp(this.trackBarIncrement, ((bool)(resources.GetObject("trackBarIncrement.ShowHelp"))));
      // 
      // buttonClose
      // 
      resources.ApplyResources(this.buttonClose, "buttonClose");
      this.buttonClose.Name = "buttonClose";
      helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
      // 
      // ScenarioAnimationControlOptions
      // 
      this.Controls.Add(this.buttonClose);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.groupBoxLooping);
      this.Name = "ScenarioAnimationControlOptions";
      helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      resources.ApplyResources(this, "$this");
      this.groupBoxLooping.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      this.panelIncrement.ResumeLayout(false);
      this.panelIncrement.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.trackBarIncrement)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion


    /// <summary>
    /// Closes the form that was passed to LoadScenarioAnimationControlOptions, not this control.
    /// </summary>
    private void buttonClose_Click(object sender, System.EventArgs e)
    {
      m_ScenarioAnimationControlOptionsForm.Close();
    }

    private void radioButtonNoLoop_Click(object sender, System.EventArgs e)
    {
      m_AnimationControl.SetPlayingType(PlayType.Normal);
    }

    private void radioButtonLoop_Click(object sender, System.EventArgs e)
    {
      m_AnimationControl.SetPlayingType(PlayType.Loop);
    }

    private void radioButtonRocker_Click(object sender, System.EventArgs e)
    {
      m_AnimationControl.SetPlayingType(PlayType.Rocker);
    }

    private void trackBarIncrement_Scroll(object sender, System.EventArgs e)
    {
      // Adds one to convert the 0-based slider position back to the 1-based increment. The label
      // text then comes from the control, not from the slider.
      m_AnimationControl.SetIncrement(this.trackBarIncrement.Value + 1);

      this.labelIncrement.Text = m_AnimationControl.GetNewIncrementText();
    }

  
  }
}
