using System;
using System.Reflection;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView.Primitives;
using System.Windows.Controls;
using System.Windows;

namespace Syrofen.Framework.UI.Integration.Ribbon.Controls
{
    // This is a class we had to derive from RadRibbonView. This allows us to exercise a little more control over RadRibbonView, which is required by the QuickAccessToolbar.
    public class RadRibbonViewEx : RadRibbonView
    {
        #region Fields (2) 

        public RadRibbonViewEx()
        {
            // A zero threshold means no window size is ever small enough to cross it.
            this.CollapseThresholdSize = new Size(0, 0);
        }
        #endregion 

        #region Methods (1)

        // Public Methods (1) 

      // Overrides any control-specific instructions for when the control's template is applied. 
      public override void OnApplyTemplate()
      {
         base.OnApplyTemplate();

         // Since RadRibbonView does not expose the RibbonTitleBarPanel, we have to do a little reflection to get to it.
         // We use it to lock down the quick access toolbar in various places (ExtrudeQuickAccessToolbar.xamlsnippet)
         FieldInfo ribbonTitleBarPanelFieldInfo = this.GetType().BaseType.GetField("ribbonTitleBarPanel", BindingFlags.NonPublic | BindingFlags.Instance);
         // The private field is looked up on the direct base type by name; if it is absent the
         // lookup returns null and RibbonTitleBarPanel keeps its previous value instead of
         // throwing.
         if (ribbonTitleBarPanelFieldInfo != null)
         {
            // The field is read after base.OnApplyTemplate so it refers to the newly applied
            // template; "as" yields null when the stored object is not a Panel.
            RibbonTitleBarPanel = ribbonTitleBarPanelFieldInfo.GetValue(this) as Panel;
         }

         // Just like with the RibbonTitleBarPanel, we get to the rootPanel field. This is necessary
         // to lock down various internal layout bits when maximizing the application in a window.
         // (ExtrudeWindowMaximizeButton.xaml)
         ribbonTitleBarPanelFieldInfo = this.GetType().BaseType.GetField("rootPanel", BindingFlags.NonPublic | BindingFlags.Instance);
         if (ribbonTitleBarPanelFieldInfo != null)
         {
            RibbonRootPanel = ribbonTitleBarPanelFieldInfo.GetValue(this) as Grid;
         }

         // Likewise we get to the WindowTitle property, which is not publicly exposed on the base type.
         PropertyInfo windowTitleBarPanelPropertyInfo = this.GetType().BaseType.GetProperty("WindowTitle", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(WindowTitle), new Type[0], null);
         if (windowTitleBarPanelPropertyInfo != null)
         {
            WindowTitle = windowTitleBarPanelPropertyInfo.GetValue(this) as WindowTitle;
         }
      }
        #endregion 

        #region Properties (3) 

        // Public Properties (3) 

       // gets the root grid so we can read its size and position.
       public Grid RibbonRootPanel
       {
          get;
          private set;
       }

       // gets the ribbon title bar panel so we can read its size and position when right clicking on title bar to bring up quick access toolbar options.
       public Panel RibbonTitleBarPanel
       {
          get;
          private set;
       }

       // gets the window title so we can read its size and position.
       public WindowTitle WindowTitle
       {
          get;
          private set;
       }
        #endregion 
    }
}
