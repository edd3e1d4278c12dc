using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart;

namespace Steema.TeeChart.Animations {
  /// <summary>
  /// Internal animation base class. Do not use directly.
  /// </summary>
  [Serializable()]
  [Designer(typeof(Animation.AnimationDesigner))]
  [DefaultProperty("Active")]
  [ToolboxBitmap(typeof(Bitmap))]
  [DesignTimeVisible(true)]
  public class Animation : Steema.TeeChart.Drawing.TeeBase, ICloneable {
    public const int ClickTolerance = 3;
    public ChartClickedPart Part;
    protected Point P;
    protected bool drawing = false;
    private bool active = true;
    private int speed = 10;
    private AnimationTrigger trigger = AnimationTrigger.MouseOver;
    private ChartClickedPartStyle target;

    protected override void Dispose(bool disposing) {
      if(disposing) {
        this.Chart = null;
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Clamps the visible range to valid indices. For example, Count 5, firstVisible -1 and
    /// lastVisible 9 give AMin 0, AMax 4 and true. An empty series gives AMax -1 and false.
    /// </summary>
    internal static bool GetFirstLastSeries(Steema.TeeChart.Styles.Series s,
      out int AMin, out int AMax) {
      AMin = s.firstVisible;
      if(AMin < 0) {
        AMin = 0;
      }

      AMax = s.lastVisible;
      if(AMax < 0) {
        AMax = s.Count - 1;
      }
      else if(AMax >= s.Count) {
        AMax = s.Count - 1;
      }
      return ((s.Count > 0) && (AMin <= s.Count) && (!(AMax > s.Count)));
    }

    /// <summary>
    ///  Creates a new instance of the Animation class with a specified container. 
    /// </summary>
    public Animation(System.ComponentModel.IContainer container)
      : this((Chart)null) {
      container.Add(this);
    }

    protected Animation(Chart c)
      : base(c) {
      if(chart != null) {
        chart.Animations.Add(this);
      }
    }

    /// <summary>
    /// Creates a new instance of the Animation class with no container. 
    /// </summary>
    protected Animation()
      : this((Chart)null) {
    }

    /// <summary>
    /// Returns a string representation of this Animation instance. 
    /// </summary>
    public override string ToString() {
      return this.Description;
    }

    protected virtual void SetActive(bool value) {
      this.SetBooleanProperty(ref active, value);
    }

    /// <summary>
    /// Enables/Disables the indexed Animation. 
    /// </summary> 
    [Description("Enables/Disables the indexed Animation.")]
    [DefaultValue(true)]
    public bool Active {
      get {
        return active;
      }
      set {
        SetActive(value);
      }
    }

    protected override void SetChart(Chart value) {
      if(chart != value) {
        // remove the animation from the previous list
        if(chart != null) {
          chart.Animations.Remove(this);
        }

        base.SetChart(value);

        // InternalUse animations get the chart but are not added to its Animations list.
        if(chart != null && !this.InternalUse) {
          chart.Animations.Add(this);
        }

        if(chart != null) {
          chart.Invalidate();
        }

      }
    }

    /// <summary>
    /// This method is called when an key (kind KeyDown) occurs on the Chart.
    /// </summary>
    /// <param name="e">The KeyEventArgs e corresponding to the keystoke</param>
    protected internal virtual void KeyEvent(System.Windows.Forms.KeyEventArgs e) {
    }

    /// <summary>
    /// This method is called when the chart is raised the AfterDraw event.
    /// </summary>
    /// <param name="e">The EventArgs e corresponding to the event</param>
    protected internal virtual void ChartEvent(System.EventArgs e) {
      if(e is AfterDrawEventArgs) {
        // Only the mouse handlers set drawing, and only the SeriesPointer target draws anything
        // here.
        if(drawing) {
          switch(Target) {
            case ChartClickedPartStyle.SeriesPointer:
              DoSeriesPointer();
              break;

            default:
              break;
          }
        }
      }
    }

    /// <summary>
    /// This method is called when the series is raised the AfterDraw event.
    /// </summary>
    /// <param name="e">The EventArgs e corresponding to the event</param>
    protected internal virtual void SeriesEvent(System.EventArgs e) {

    }

    /// <summary>
    /// This method performs the MouseUp, MouseMove and MouseDown behaviours on the animations.
    /// </summary>
    /// <param name="kind">The animation kind</param>
    /// <param name="e">The MouseEventArgs parameter</param>
    /// <param name="c">The cursor</param>
    protected internal virtual void MouseEvent(MouseEventKinds kind,
      System.Windows.Forms.MouseEventArgs e, ref System.Windows.Forms.Cursor c) {
      P = new Point(e.X, e.Y);
      // P and Part are refreshed before dispatch so the DoMouse handlers and the later drawing see
      // the current hit.
      this.Chart.CalcClickedPart(P, out this.Part);
      switch(kind) {
        case MouseEventKinds.Up:
          DoMouseUp(e, ref c);
          break;

        case MouseEventKinds.Move:
          DoMouseMove(e, ref c);
          break;

        case MouseEventKinds.Down:
          DoMouseDown(e, ref c);
          break;
      }
    }

    protected virtual void DoMouseDown(System.Windows.Forms.MouseEventArgs e,
      ref System.Windows.Forms.Cursor c) {
      // Any press that is not a click on Target clears drawing, so the effect ends at the next
      // repaint. Only click-triggered animations repaint here.
      if((Trigger == AnimationTrigger.MouseClick) && (Part.Part == Target)) {
        drawing = true;
      } else {
        drawing = false;
      }

      if(Trigger == AnimationTrigger.MouseClick) {
        this.Invalidate();
      }
    }

    protected virtual void DoMouseMove(System.Windows.Forms.MouseEventArgs e,
      ref System.Windows.Forms.Cursor c) {
      // Moving off Target clears drawing. Only hover-triggered animations repaint on move, so
      // other triggers cause no repaint for each mouse move.
      if((Trigger == AnimationTrigger.MouseOver) && (Part.Part == Target)) {
        drawing = true;
      } else {
        drawing = false;
      }

      if(Trigger == AnimationTrigger.MouseOver) {
        this.Invalidate();
      }
    }

    protected virtual void DoMouseUp(System.Windows.Forms.MouseEventArgs e,
      ref System.Windows.Forms.Cursor c) {
    }

    protected virtual void DoSeriesPointer() {
    }

    protected internal virtual void OnDisposing() {
    }

    /// <summary>
    /// When the Animation has Trigger equal to Time, this variable controls the interval between events.
    /// </summary>
    [DefaultValue(10)]
    public int Speed {
      get {
        return speed;
      }
      set {
        speed = value;
      }
    }

    /// <summary>
    /// This is the part of the chart that will be affected by the animation.
    /// </summary>
    [DefaultValue(ChartClickedPartStyle.None)]
    public ChartClickedPartStyle Target {
      get {
        return target;
      }
      set {
        target = value;
      }
    }

    /// <summary>
    /// Defines when the animation will be performed: always, when a mouse up or down occurs, 
    /// when the mouse is over some chart element or just by time.
    /// </summary>
    [DefaultValue(AnimationTrigger.MouseOver)]
    public AnimationTrigger Trigger {
      get {
        return trigger;
      }
      set {
        trigger = value;
      }
    }

    /// <summary>
    /// Gets descriptive text. 
    /// </summary> 
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual string Description {
      get {
        return "";
      }
    }

    /// <summary>
    /// Gets detailed descriptive text. 
    /// </summary> 
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual string Summary {
      get {
        return "";
      }
    }

    /// <summary>
    /// When used in the editor's dialog, this method gets a bitmap looking like
    ///  a chart of this kind.
    /// </summary>
    /// <returns></returns>
    public Image GetBitmapEditor() {
      // For Expand this gives "Steema.TeeChart.Animations.AnimationsIcons.Expand.bmp".
      string s = this.GetType().Namespace + ".AnimationsIcons." +
        this.GetType().Name + ".bmp";
      return Utils.GetBitmapResource(s);
    }

    /// <summary>
    /// Creates a new Animation instance of a given class.
    /// </summary>
    /// <param name="chart">The parent of the new Animation</param>
    /// <param name="type">The type of the Animation, as a C# Type object</param>
    /// <returns>A new object of the given type</returns>
    public static Animation CreateNewAnimation(Chart chart, Type type) {
      Animation r = NewFromType(type);
      r.Chart = chart;
      return r;
    }

    /// <summary>
    /// Creates a new Animation object of a given type.
    /// </summary>
    /// <param name="type">The type of the Animation</param>
    /// <returns>If succeeded, returns a reference to the new Animation object</returns>
    public static Animation NewFromType(Type type) {
      // The type needs a public parameterless constructor. On failure the error is shown in a
      // message box and null is returned.
      Animation r = null;
      try {
        r = (Animation)Activator.CreateInstance(type);
      }

      catch(System.Exception e) {
        MessageBox.Show(e.Message);
      }
      return r;
    }

    protected virtual void Assign(Animation t) {
      t.Active = this.Active;
      t.Target = this.Target;
      t.Trigger = this.Trigger;
      t.Speed = this.Speed;
    }

    public object Clone() {
      // The copy joins the same chart, and Assign then copies this instance's settings onto it.
      Animation a = Animation.CreateNewAnimation(this.Chart, this.GetType());
      this.Assign(a);
      return a;
    }

    internal class AnimationComponentEditor : System.ComponentModel.ComponentEditor {
      public AnimationComponentEditor() {
      }

      public override bool EditComponent(ITypeDescriptorContext context, object aobject) {
        Steema.TeeChart.Editors.Animations.AnimationsEditor.ShowEditor((Animation)aobject);
        return true;
      }
    }

    internal class AnimationDesigner : System.ComponentModel.Design.ComponentDesigner {
      public AnimationDesigner() {
        Verbs.Add(new System.ComponentModel.Design.DesignerVerb(Texts.Edit, new System.EventHandler(OnEdit)));
      }

      private void OnEdit(object sender, System.EventArgs e) {
        if(Steema.TeeChart.Editors.Animations.AnimationsEditor.ShowEditor((Animation)Component)) {
          RaiseComponentChanged(null, null, null);
        }
      }

      public void Refresh() {
        RaiseComponentChanged(null, null, null);
      }
    }
  }

  [ToolboxBitmap(typeof(Expand), "AnimationsIcons.Expand.bmp")]
  [Description("Expands a chart object by a given size.")]
  public class Expand : Animation {
    private bool once = false;
    private int oldIndex;
    private int actualInterval;
    private int sizeBy;
    private System.Threading.Timer timer;
    private int steps = 0;
    private int x;
    private int y;
    private Styles.SeriesPointer clone;

    public Expand()
      : this(null) {
    }

    public Expand(Chart c)
      : base(c) {
      this.sizeBy = 10;
      // The timer is created stopped, since both due time and period are Infinite. Nothing ticks
      // until DoSeriesPointer starts it.
      this.timer = new System.Threading.Timer(new System.Threading.TimerCallback(timer_Tick), null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
      this.timer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
    }

    protected override void Dispose(bool disposing) {
      if(disposing) {
        this.timer.Dispose();
      }

      base.Dispose(disposing);
    }
    [DefaultValue(10)]
    public int SizeBy {
      get {
        return this.sizeBy;
      }
      set {
        this.sizeBy = value;
      }
    }
    [Description("Gets descriptive text.")]
    public override string Description {
      get {
        return Texts.ExpandAnimation;
      }
    }

    [Description("Gets detailed descriptive text.")]
    public override string Summary {
      get {
        return Texts.ExpandSummary;
      }
    }

    protected override void DoSeriesPointer() {
      if(!once) {
        // Speed / sizeBy is integer division done before the cast, so the fraction is already
        // lost. Speed 10 with SizeBy 10 gives a 1 ms interval. SizeBy 20 gives 0, which falls back
        // to Speed. SizeBy 0 throws DivideByZeroException.
        int Step = Utils.Round((float)(this.Speed / sizeBy));
        actualInterval = (Step == 0) ? this.Speed : Step;
        // The timer restarts at every draw until the same point is seen twice in a row.
        timer.Change(0, actualInterval);
      }

      DrawSeriesPointer();
    }

    protected override void DoMouseMove(System.Windows.Forms.MouseEventArgs e, ref System.Windows.Forms.Cursor c) {
      base.DoMouseMove(e, ref c);
      if(drawing == false) {
        // Forgetting the point makes the next hover restart the expansion from the normal size.
        oldIndex = -1;
      }
    }

    protected override void DoMouseDown(System.Windows.Forms.MouseEventArgs e, ref System.Windows.Forms.Cursor c) {
      base.DoMouseDown(e, ref c);
      if(drawing == false) {
        oldIndex = -1;
      }
    }
    private void DrawSeriesPointer() {
      {
        for(int i = 0; i < this.Chart.Series.Count; i++) {
          if(this.Chart.Series[i] is Steema.TeeChart.Styles.CustomPoint) {
            if(((Steema.TeeChart.Styles.CustomPoint)this.Chart.Series[i]).Pointer.Visible) {
              int Index = ((Steema.TeeChart.Styles.CustomPoint)this.Chart.Series[i]).ClickedPointer(P);
              if(Index != -1) {
                // If this is the same point as the last draw, the current clone, position and step
                // count are kept so the growth continues. A different point resets them.
                if(oldIndex == Index) {
                  once = true;
                }
                else {
                  x = y = steps = 0;
                  clone = null;
                  once = false;
                }

                if(clone == null) {
                  // The enlargement is drawn with a copy so the series' own pointer size stays
                  // unchanged.
                  clone = ((Steema.TeeChart.Styles.CustomPoint)this.Chart.Series[i]).Pointer.Clone() as Steema.TeeChart.Styles.SeriesPointer;
                }

                // A value of 0 marks "not yet computed", so a point at pixel 0 is recalculated on
                // each draw.
                if(x == 0) {
                  x = this.Chart.Series[i].CalcXPos(Index);
                }

                if(y == 0) {
                  y = this.Chart.Series[i].CalcYPos(Index);
                }

                // steps / actualInterval counts ticks, and half of that count is added to each
                // size. Speed 10 at 1 ms gives 10 ticks and at most 5 added.
                int step = steps / actualInterval / 2;
                int HSize = clone.HorizSize + step;
                int VSize = clone.VertSize + step;

                clone.Draw(clone.Chart.Graphics3D, clone.Chart.Aspect.View3D, x, y, HSize, VSize, clone.Color, clone.Style);
                oldIndex = Index;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// This runs on a thread-pool thread, so the repaint is marshalled to the control's thread with
    /// Invoke, which waits for it to finish.
    /// </summary>
    void timer_Tick(object sender) {
      if(steps < this.Speed) {
        // The timer is stopped while this tick works so ticks do not overlap. It is restarted
        // below.
        timer.Change(System.Threading.Timeout.Infinite, actualInterval);
        steps += actualInterval;

        if(this.Chart.Parent != null) {
          System.Windows.Forms.Control ctrl = this.Chart.Parent.GetControl();
          ctrl.Invoke(new InvalidateDelegate(this.Invalidate));
        }
        timer.Change(0, actualInterval);
      }
      else {
        // Once Speed is reached the timer stays stopped and one last repaint is requested. Without
        // a parent no repaint happens, but steps still advance.
        timer.Change(System.Threading.Timeout.Infinite, actualInterval);
        if(this.Chart.Parent != null) {
          System.Windows.Forms.Control ctrl = this.Chart.Parent.GetControl();
          ctrl.Invoke(new InvalidateDelegate(this.Invalidate));
        }
      }

    }

    private delegate void InvalidateDelegate();

  }
}
