/*
 * Adds knob-gauge options to the circular gauge editor: a checkbox that reads and writes the
 * knob's AxisInside flag, and a button that opens a brush editor on its HighLightBrush. Only the
 * series constructor assigns knob, which SetParent and both handlers read.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Steema.TeeChart.Styles;

namespace Steema.TeeChart.Editors.Series {
  public class KnobGaugeEditor : CircularGaugeSeries {
    private CheckBox cbAxisInside;
    private Button bHighLightBrush;
    private IContainer components;
    private Steema.TeeChart.Styles.KnobGauge knob;

    protected override void Dispose(bool disposing) {
      if(disposing && components != null) {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.cbAxisInside = new CheckBox();
      this.bHighLightBrush = new Button();
      this.tabControl1.SuspendLayout();
      this.tabOptions.SuspendLayout();
      this.SuspendLayout();

      this.tabOptions.Controls.Add(this.cbAxisInside);
      this.tabOptions.Controls.Add(this.bHighLightBrush);
      this.tabOptions.Controls.SetChildIndex(this.bHighLightBrush, 0);
      this.tabOptions.Controls.SetChildIndex(this.cbAxisInside, 0);

      this.cbAxisInside.Location = new System.Drawing.Point(202, 112);
      this.cbAxisInside.Name = "cbAxisInside";
      this.cbAxisInside.Size = new System.Drawing.Size(76, 17);
      this.cbAxisInside.TabIndex = 27;
      this.cbAxisInside.Text = "Axis Inside";
      this.cbAxisInside.AutoSize = true;
      this.cbAxisInside.UseVisualStyleBackColor = true;
      this.cbAxisInside.CheckedChanged += new System.EventHandler(this.cbAxisInside_CheckedChanged);

      this.bHighLightBrush.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.bHighLightBrush.Location = new System.Drawing.Point(203, 134);
      this.bHighLightBrush.Name = "bHighLightBrush";
      this.bHighLightBrush.Size = new System.Drawing.Size(101, 23);
      this.bHighLightBrush.TabIndex = 28;
      this.bHighLightBrush.Text = "HighLightBrush...";
      this.bHighLightBrush.UseVisualStyleBackColor = true;
      this.bHighLightBrush.Click += new System.EventHandler(this.bHighLightBrush_Click);

      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(344, 191);
      this.Name = "KnobGaugeEditor";
      this.Text = "KnobGaugeEditor";

      this.tabControl1.ResumeLayout(false);
      this.tabOptions.ResumeLayout(false);
      this.tabOptions.PerformLayout();
      this.ResumeLayout(false);
    }

    public KnobGaugeEditor()
      : base() {
      InitializeComponent();
    }

    public KnobGaugeEditor(Steema.TeeChart.Styles.Series s)
      : this() {
      series = (Steema.TeeChart.Styles.CircularGauge)s;
      // The same series as series above, typed as KnobGauge for the knob-only members.
      knob = (Steema.TeeChart.Styles.KnobGauge)s;
    }

    public override void SetParent(TabPage Parent) {
      base.SetParent(Parent);
      // Setting Checked fires CheckedChanged, which writes the same value back to knob.
      this.cbAxisInside.Checked = knob.AxisInside;
    }

    private void cbAxisInside_CheckedChanged(object sender, System.EventArgs e) {
      knob.AxisInside = this.cbAxisInside.Checked;
    }

    private void bHighLightBrush_Click(object sender, System.EventArgs e) {
      BrushEditor.Edit(knob.HighLightBrush);
    }
  }
}
