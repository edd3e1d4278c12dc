/*
 * Wraps an ICommand so it can be shown on ribbon controls. It resolves label and tooltip text from
 * resource keys on first read, keeps per-kind lists of the ribbon controls linked to it, and
 * builds readable location paths for those controls for search. Execute asks BeforeExecute for
 * permission and finds a Dispatcher, either from DispatcherElement or from the first linked
 * control. It then queues the wrapped command on that dispatcher at Input priority and calls
 * AfterExecute. AfterComplete runs once per Execute, when the queued work finishes. The lock and
 * the DispatchOperationCompletedHandled flag tie the completion hooks to one Execute cycle.
 */
using System;
using System.Windows.Input;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using Syrofen.Support.User;
using System.Windows.Threading;

namespace Syrofen.Framework.UI.Integration
{
   /// <summary>
   /// Forwards CanExecute and CanExecuteChanged to the wrapped command. Execute does not run the
   /// command directly but queues it on a UI dispatcher. Derived classes can hook the execution
   /// steps and override how the text for each key is resolved.
   /// </summary>
   public class RibbonUICommand : IRibbonUICommand, IRibbonSearchLinkedUICommand, IInvokableUICommand
   {
      /// <summary>
      /// Chains to the longer constructor with an empty large graphic key and RibbonHotKey.None.
      /// </summary>
      public RibbonUICommand(ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey) : this(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, string.Empty)
      { }

      /// <summary>
      /// Chains to the full constructor with RibbonHotKey.None, so tooltips never show a shortcut
      /// unless a hot key is given.
      /// </summary>
      public RibbonUICommand(ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, string largeGraphicResourceKey) : this(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, largeGraphicResourceKey, RibbonHotKey.None)        
      { }

      /// <summary>
      /// The command must not be null, because the constructor subscribes to its CanExecuteChanged
      /// right away. The text fields start as empty strings so that the Label and tooltip getters
      /// see them as blank and look them up from the keys on first read.
      /// </summary>
      public RibbonUICommand(ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, string largeGraphicResourceKey, RibbonHotKey hotKey)
      {
         Command = command;
         Command.CanExecuteChanged += Command_CanExecuteChanged;
         Name = name;
         LabelKey = labelKey;
         ToolTipTitleKey = toolTipTitleKey;
         ToolTipDescriptionKey = toolTipDescriptionKey;
         m_label = String.Empty;
         m_toolTipTitle = String.Empty;
         m_toolTipDescription = String.Empty;
         GraphicResourceKey = graphicResourceKey;
         LargeGraphicResourceKey = largeGraphicResourceKey;
         HotKey = hotKey;
         HiddenFromSearch = false;
      }

      /// <summary>
      /// Re-raises the wrapped command's event through this wrapper with the original sender, so
      /// anything bound to this object re-queries CanExecute.
      /// </summary>
      private void Command_CanExecuteChanged(object sender, System.EventArgs e)
      {
         //Forward the Command's event upward.
         OnCanExecuteChanged(sender, e);
      }

      /// <summary>
      /// Can be reached twice for one operation: once from the Completed event and once by the
      /// direct call in Execute when the operation had already finished. The flag, checked and set
      /// under the lock, lets AfterComplete run only once.
      /// </summary>
      private void DispatcherOperation_Completed(object sender, System.EventArgs e)
      {
         lock (m_thisLock)
         {
            if (DispatchOperationCompletedHandled)
            {
               return;
            }
            DispatchOperationCompletedHandled = true;
            AfterComplete();
         }
      }

      #region ICommand Members

      /// <summary>
      /// Delegates straight to the wrapped command. InvokeCommand checks CanExecute again when the
      /// queued call actually runs.
      /// </summary>
      public bool CanExecute(object parameter)
      {
         return Command.CanExecute(parameter);
      }

      public event EventHandler CanExecuteChanged;

      /// <summary>
      /// The steps run in this order: reset the completion flag, call BeforeExecute, find a
      /// dispatcher, queue InvokeCommand, attach the completion handler, then call AfterExecute. If
      /// BeforeExecute returns false or no dispatcher is found, nothing is queued and neither
      /// AfterExecute nor AfterComplete runs.
      /// </summary>
      public void Execute(object parameter)
      {
         ///Note that this Execute method is somewhat fragile and important. Our UI framework depends upon:
         ///1) An IRibbonUICommand's Execute method will typically dispatch an action to the UI thread.
         ///2) Our commands should ensure safety against reentrancy for the most part called thread.

         DispatchOperationCompletedHandled = false;
         if (BeforeExecute())
         {
            // Returns null when no DispatcherElement is set and no control is linked. In that case
            // Execute silently does nothing.
            Dispatcher dispatcher = GetDispatcher();

            if (dispatcher != null)
            {
               try
               {
                  // BeginInvoke only queues the call and returns. When Execute runs on the same
                  // dispatcher thread, the command usually has not run yet when AfterExecute is
                  // called.
                  DispatcherOperation dispatcherOperation = dispatcher.BeginInvoke(new InvokeCommandDelegate(InvokeCommand), DispatcherPriority.Input, parameter);

                  dispatcherOperation.Completed += DispatcherOperation_Completed;

                  // If the operation finished before the handler was attached, the Completed event
                  // has already passed, so the handler is called directly. The flag stops a second
                  // run if the event also fires.
                  if (dispatcherOperation.Status == DispatcherOperationStatus.Completed)
                  {
                     DispatcherOperation_Completed(this, EventArgs.Empty);
                  }
               }
               finally
               {
                  // Placed in finally so that AfterExecute still runs when queuing or attaching
                  // the handler throws, as long as a dispatcher was found.
                  AfterExecute();
               }
            }
         }
      }

      #endregion

      #region IRibbonUICommand Members

      public string Name { get; private set; }

      /// <summary>
      /// Looks up the text from LabelKey only while the cached value is blank. If the lookup itself
      /// returns blank text, it is retried on every read. Once non-blank, the text stays cached
      /// even if LabelKey changes later.
      /// </summary>
      public string Label
      {
         get
         {
            if (m_label.IsBlank() && !LabelKey.IsBlank())
            {
               m_label = GetLabel(LabelKey);
            }
            return m_label;
         }
      }

      public string ToolTipTitle
      {
         get
         {
            if (m_toolTipTitle.IsBlank() && !ToolTipTitleKey.IsBlank())
            {
               m_toolTipTitle = GetToolTipTitle(ToolTipTitleKey);
            }
            return m_toolTipTitle;
         }
         // Lets derived classes set fixed text. Setting blank text makes the getter look the text
         // up from ToolTipTitleKey again on the next read.
         protected set
         {
            m_toolTipTitle = value;
         }
      }

      public string ToolTipDescription
      {
         get
         {
            if (m_toolTipDescription.IsBlank() && !ToolTipDescriptionKey.IsBlank())
            {
               m_toolTipDescription = GetToolTipDescription(ToolTipDescriptionKey);
            }
            return m_toolTipDescription;
         }
         protected set
         {
            m_toolTipDescription = value;
         }
      }

      public string GraphicResourceKey { get; private set; }

      public string LargeGraphicResourceKey { get; private set; }

      public RibbonHotKey HotKey { get; private set; }

      /// <summary>
      /// Passes the label through StringLibrary.CleanTextResource. The search path code uses this
      /// result as the full label.
      /// </summary>
      public string GetCleanLabel()
      {
         return StringLibrary.CleanTextResource(Label);
      }

      /// <summary>
      /// The hot key is added only when UseHotKeyInToolTip is set and the key reports a valid
      /// shortcut. The cleaned title and the hot key text are then passed to the
      /// hfui_toolTipTitleAppend format resource.
      /// </summary>
      public string GetCleanToolTipTitle()
      {
         if (UseHotKeyInToolTip && HotKey.IsValidShortCut)
         {
            return TextManager.Current["hfui_toolTipTitleAppend", StringLibrary.CleanTextResource(ToolTipTitle), HotKey.ToString()];
         }
         else
         {
            return StringLibrary.CleanTextResource(ToolTipTitle);
         }
      }

      public string GetCleanToolTipDescription()
      {
         return StringLibrary.CleanTextResource(ToolTipDescription);
      }

      public bool UseHotKeyInToolTip { get; set; }

      /// <summary>
      /// Builds a new list on every call, so callers may change the result freely. Elements come
      /// out grouped by kind in a fixed order: regular, toggle, drop-down-only, drop-down,
      /// drop-down toggle, menus, checked menus, toggle menus, ribbon groups, backstage items. A
      /// control added twice appears twice.
      /// </summary>
      public IList<FrameworkElement> GetLinkedElements(RibbonUICommandLinkedElementTypes linkedElementTypes)
      {
         // The capacity is only a starting size. The list still grows if more elements are added.
         IList<FrameworkElement> linkedControls = new List<FrameworkElement>(LinkedRegularButtons.Count + LinkedToggleButtons.Count + LinkedDropDownOnlyButtons.Count + LinkedDropDownButtons.Count + LinkedDropDownToggleButtons.Count + LinkedMenus.Count + LinkedCheckedMenus.Count + LinkedToggleMenus.Count + LinkedRibbonGroups.Count);

         AddElements(ref linkedControls, LinkedRegularButtons, linkedElementTypes, RibbonUICommandLinkedElementTypes.RegularButtons);
         AddElements(ref linkedControls, LinkedToggleButtons, linkedElementTypes, RibbonUICommandLinkedElementTypes.ToggleButtons);
         AddElements(ref linkedControls, LinkedDropDownOnlyButtons, linkedElementTypes, RibbonUICommandLinkedElementTypes.DropDownOnlyButtons);
         AddElements(ref linkedControls, LinkedDropDownButtons, linkedElementTypes, RibbonUICommandLinkedElementTypes.DropDownButtons);
         AddElements(ref linkedControls, LinkedDropDownToggleButtons, linkedElementTypes, RibbonUICommandLinkedElementTypes.DropDownToggleButtons);
         AddElements(ref linkedControls, LinkedMenus, linkedElementTypes, RibbonUICommandLinkedElementTypes.Menus);
         AddElements(ref linkedControls, LinkedCheckedMenus, linkedElementTypes, RibbonUICommandLinkedElementTypes.CheckedMenus);
         AddElements(ref linkedControls, LinkedToggleMenus, linkedElementTypes, RibbonUICommandLinkedElementTypes.ToggleMenus);
         AddElements(ref linkedControls, LinkedRibbonGroups, linkedElementTypes, RibbonUICommandLinkedElementTypes.RibbonGroups);
         AddElements(ref linkedControls, LinkedBackstageItems, linkedElementTypes, RibbonUICommandLinkedElementTypes.BackstageItems);

         return linkedControls;
      }

      public void AddLinkedRegularButton(RadRibbonButton button)
      {
         LinkedRegularButtons.Add(button);
      }

      public void AddLinkedToggleButton(RadRibbonToggleButtonEx button)
      {
         LinkedToggleButtons.Add(button);
      }

      public void AddLinkedDropDownOnlyButton(RadRibbonDropDownButton button)
      {
         LinkedDropDownOnlyButtons.Add(button);
      }

      public void AddLinkedDropDownButton(RadRibbonSplitButton button)
      {
         LinkedDropDownButtons.Add(button);
      }

      public void AddLinkedDropDownToggleButton(RadRibbonToggleSplitButton button)
      {
         LinkedDropDownToggleButtons.Add(button);
      }

      /// <summary>
      /// A RadToggleMenuItem is a RadMenuItem, so it could pass this parameter type. The check
      /// sends it to AddLinkedToggleMenu instead.
      /// </summary>
      public void AddLinkedMenu(RadMenuItem menuItem)
      {
         if (menuItem is RadToggleMenuItem)
         {
            throw new Exception("Called wrong method. Call AddLinkedToggleMenu for RadToggleMenuItem objects.");
         }
         LinkedMenus.Add(menuItem);
      }

      /// <summary>
      /// Has the same guard as AddLinkedMenu, so toggle menu items only ever go into
      /// LinkedToggleMenus.
      /// </summary>
      public void AddLinkedCheckedMenu(RadMenuItem menuItem)
      {
         if (menuItem is RadToggleMenuItem)
         {
            throw new Exception("Called wrong method. Call AddLinkedToggleMenu for RadToggleMenuItem objects.");
         }
         LinkedCheckedMenus.Add(menuItem);
      }

      public void AddLinkedToggleMenu(RadToggleMenuItem menuItem)
      {
         LinkedToggleMenus.Add(menuItem);
      }

      public void AddLinkedRibbonGroup(RadRibbonGroup ribbonGroup)
      {
         LinkedRibbonGroups.Add(ribbonGroup);
      }

      public void AddLinkedBackstageItem(RadRibbonBackstageItem backstageItem)
      {
         LinkedBackstageItems.Add(backstageItem);
      }

      /// <summary>
      /// Removes the control from every kind list, because the caller does not say which kind it
      /// was. List.Remove returns false without error where the control is absent. Each call
      /// removes only the first copy from a list.
      /// </summary>
      public void RemoveLinkedControl(FrameworkElement control)
      {
         LinkedRegularButtons.Remove(control);
         LinkedToggleButtons.Remove(control);
         LinkedDropDownOnlyButtons.Remove(control);
         LinkedDropDownButtons.Remove(control);
         LinkedDropDownToggleButtons.Remove(control);
         LinkedMenus.Remove(control);
         LinkedCheckedMenus.Remove(control);
         LinkedToggleMenus.Remove(control);
         LinkedRibbonGroups.Remove(control);
         LinkedRegularButtons.Remove(control);
         LinkedBackstageItems.Remove(control);
      }

      #endregion

      #region IRibbonSearchLinkedUICommand Members

      public virtual bool HiddenFromSearch { get; set; }

      /// <summary>
      /// The three output lists are parallel: the same index in each refers to the same linked
      /// element. Elements that GetShouldIncludePathForLinkedControl rejects get no entry in any of
      /// the lists.
      /// </summary>
      public void GetLinkedElementSearchData(RibbonUICommandLinkedElementTypes linkedElementTypes, out IList<RibbonLocation> elementLocations, out IList<FrameworkElement> elementRibbonTabs, out IList<string> elementPaths)
      {
         IList<FrameworkElement> linkedElements = GetLinkedElements(linkedElementTypes);

         elementLocations = new List<RibbonLocation>(linkedElements.Count);
         elementRibbonTabs = new List<FrameworkElement>(linkedElements.Count);
         elementPaths = new List<string>(linkedElements.Count);

         foreach (FrameworkElement element in linkedElements)
         {
            // Skips menu items whose owning button is itself linked here as a drop-down button.
            // That button's own entry already covers the location, so search would otherwise list
            // it twice.
            if (GetShouldIncludePathForLinkedControl(element))
            {
               elementLocations.Add((element as Control).GetControlLocation());
               elementRibbonTabs.Add(GetRibbonTabForLinkedControl(element));
               elementPaths.Add(GetPathForLinkedControl(element));
            }
         }
      }
      #endregion

      #region IRibbonLinkedUICommand Members

      /// <summary>
      /// When this element is set, GetDispatcher uses its dispatcher before looking at any linked
      /// control.
      /// </summary>
      public void SetDispatcherElement(FrameworkElement dispatcherElement)
      {
         DispatcherElement = dispatcherElement;
      }

      #endregion

      #region IInvokableUICommand Members

      /// <summary>
      /// Returns the wrapped command, so callers can bypass the dispatcher queue and the execution
      /// hooks.
      /// </summary>
      public ICommand GetUnderlyingCommand()
      {
         return Command;
      }

      #endregion

      #region Internal Helpers

      /// <summary>
      /// Builds the search path text for one linked button. The text starts from the button's own
      /// text, or from the cleaned label when the button text is empty. It is then widened to the
      /// full label, or shown as a short/long pair, and finally wrapped in a path that depends on
      /// where the button sits.
      /// </summary>
      internal string GetPathForLinkedButton(IRibbonButton button)
      {
         string label = GetCleanLabel();

         string elementText = button.Text == String.Empty ? label : button.Text;

         // When the button shows only some of the label's words, the missing words are filled back
         // in. Otherwise, if it shows a short form of the label, both forms are passed to the
         // hfui_ShortLabelLongLabel format resource.
         if (elementText.IsWordSubsetOfFullLocalizedLabel(label))
         {
            elementText = elementText.GetLabelWithMissingWords(label);
         }
         else if (elementText.IsAlternateShortRepresentationOfFullLocalizedLabel(label))
         {
            elementText = TextManager.Current["hfui_ShortLabelLongLabel", elementText, label];
         }

         // Any location other than a ribbon tab, the quick access toolbar or the top tab strip
         // gives an empty path.
         switch ((button as Control).GetControlLocation())
         {
            case RibbonLocation.RibbonTab:
               return GetPathForTabBasedControl(button as Control, elementText);
            case RibbonLocation.QuickAccessToolbar:
               return GetPathForQATBasedControl(elementText);
            case RibbonLocation.TopTabStrip:
               return GetPathForTopTabStripBasedControl(elementText);
            default:
               return String.Empty;
         }
      }

      #endregion

      #region Protected Main Methods

      /// <summary>
      /// Returning false cancels Execute before any dispatcher lookup or queuing happens.
      /// </summary>
      protected virtual bool BeforeExecute()
      {
         return true;
      }

      /// <summary>
      /// Called after the command has been queued, not after it has run. Use AfterComplete for work
      /// that must follow the command itself.
      /// </summary>
      protected virtual void AfterExecute()
      {
      }

      /// <summary>
      /// Runs once per Execute when the queued operation finishes. It runs inside the lock, so an
      /// override should not wait on other threads that take this instance's lock.
      /// </summary>
      protected virtual void AfterComplete()
      {
      }

      /// <summary>
      /// Called by Label only while the cached text is blank. Override to resolve labels from
      /// another source.
      /// </summary>
      protected virtual string GetLabel(string labelKey)
      {
         return TextManager.Current[labelKey];
      }

      protected virtual string GetToolTipTitle(string toolTipTitleKey)
      {
         return TextManager.Current[toolTipTitleKey];
      }

      protected virtual string GetToolTipDescription(string toolTipDescriptionKey)
      {
         return TextManager.Current[toolTipDescriptionKey];
      }

      #endregion

      #region Protected Helpers

      protected System.Windows.Input.ICommand Command { get; set; }

      /// <summary>
      /// Copies nothing before the null check, so if the last handler unsubscribes between the
      /// check and the call, the call can still run on a stale read.
      /// </summary>
      protected void OnCanExecuteChanged(object sender, EventArgs e)
      {
         if (CanExecuteChanged != null)
         {
            CanExecuteChanged(sender, e);
         }
      }

      /// <summary>
      /// Falls back to the dispatcher of the first linked element, in the fixed kind order that
      /// GetLinkedElements uses.
      /// </summary>
      protected Dispatcher GetDispatcher()
      {
         //If the DispatcherElement is not null, return its underlying dispatcher.
         if (DispatcherElement != null)
         {
            return DispatcherElement.Dispatcher;
         }

         //If the DispatcherElement is null, determine a valid Dispatcher from our linked controls.
         IList<FrameworkElement> linkedElements = GetLinkedElements(RibbonUICommandLinkedElementTypes.All);

         if (linkedElements.Count == 0)
         {
            return null;
         }
         return linkedElements[0].Dispatcher;
      }

      #endregion

      #region Private Main Methods

      /// <summary>
      /// Adds every element of listToIterate when its kind bit is set in the requested flags, and
      /// adds nothing otherwise.
      /// </summary>
      private void AddElements(ref IList<FrameworkElement> linkedElements, IList<FrameworkElement> listToIterate, RibbonUICommandLinkedElementTypes linkedElementTypes, RibbonUICommandLinkedElementTypes linkedElementType)
      {
         if (RibbonUICommandLinkedElementTypesInclude(linkedElementTypes, linkedElementType))
         {
            foreach (FrameworkElement element in listToIterate)
            {
               linkedElements.Add(element);
            }
         }
      }

      /// <summary>
      /// Treats the enum as bit flags. A combined value includes a kind when the two share any set
      /// bit. For example, DropDownButtons | Menus includes Menus.
      /// </summary>
      private bool RibbonUICommandLinkedElementTypesInclude(RibbonUICommandLinkedElementTypes linkedElementTypes, RibbonUICommandLinkedElementTypes linkedElementType)
      {
         return ((linkedElementTypes & linkedElementType) > 0);
      }

      /// <summary>
      /// This is the body that runs on the dispatcher. CanExecute is checked again here because
      /// state may have changed between Execute and the moment the queued call runs.
      /// </summary>
      private void InvokeCommand(object parameter)
      {
         if (Command.CanExecute(parameter))
         {
            Command.Execute(parameter);
         }
      }

      /// <summary>
      /// Non-menu elements are always included. Menu items are included unless their owner button
      /// is linked here as a drop-down kind.
      /// </summary>
      private bool GetShouldIncludePathForLinkedControl(FrameworkElement element)
      {
         return (!(element is RadMenuItem) || !GetIsLinkedMenuAssignedToLinkedButton((RadMenuItem)element));
      }

      /// <summary>
      /// Returns false for a menu item with no owning button.
      /// </summary>
      private bool GetIsLinkedMenuAssignedToLinkedButton(RadMenuItem menuItem)
      {
         IRibbonButton button = menuItem.GetOwnerButton();

         if (button == null)
         {
            return false;
         }

         // Only the three drop-down button kinds can own menu items, so only those lists are
         // searched.
         RibbonUICommandLinkedElementTypes linkedElementTypes = RibbonUICommandLinkedElementTypes.DropDownButtons | RibbonUICommandLinkedElementTypes.DropDownOnlyButtons | RibbonUICommandLinkedElementTypes.DropDownToggleButtons;

         return GetLinkedElements(linkedElementTypes).Contains(button as FrameworkElement);
      }

      /// <summary>
      /// Chooses the path builder by control type. A button is checked before a menu item. Elements
      /// that are not Controls, and unrecognised types, give an empty path.
      /// </summary>
      private string GetPathForLinkedControl(FrameworkElement controlElement)
      {
         Control control = controlElement as Control;

         if (control == null)
         {
            return string.Empty;
         }
         else if (control is IRibbonButton)
         {
            return GetPathForLinkedButton((IRibbonButton)control);
         }
         else if (control is RadMenuItem)
         {
            return GetPathForLinkedMenuItem((RadMenuItem)control);
         }
         else if (control is RadRibbonBackstageItem)
         {
            return GetPathForBackstageBasedControl(((RadRibbonBackstageItem)control).Header.ToString());
         }
         else if (control is RadRibbonGroup)
         {
            return GetPathForDialogLauncher((RadRibbonGroup)control);
         }
         else
         {
            return string.Empty;
         }
      }

      /// <summary>
      /// Uses the same type order as GetPathForLinkedControl. Backstage items and unknown types
      /// have no tab and return null.
      /// </summary>
      private RadRibbonTab GetRibbonTabForLinkedControl(FrameworkElement controlElement)
      {
         Control control = controlElement as Control;

         if (control == null)
         {
            return null;
         }
         else if (control is IRibbonButton)
         {
            return GetRibbonTabForLinkedButton((IRibbonButton)control);
         }
         else if (control is RadMenuItem)
         {
            return GetRibbonTabForLinkedMenuItem((RadMenuItem)control);
         }
         else if (control is RadRibbonBackstageItem)
         {
            return null;
         }
         else if (control is RadRibbonGroup)
         {
            return GetRibbonTabForDialogLauncher((RadRibbonGroup)control);
         }
         else
         {
            return null;
         }
      }

      /// <summary>
      /// Only buttons that sit on a ribbon tab have an owning tab. Toolbar, top strip and any other
      /// location give null.
      /// </summary>
      private RadRibbonTab GetRibbonTabForLinkedButton(IRibbonButton button)
      {
         switch ((button as Control).GetControlLocation())
         {
            case RibbonLocation.RibbonTab:
               return GetRibbonTabForTabBasedControl(button as Control);
            case RibbonLocation.QuickAccessToolbar:
               return null;
            case RibbonLocation.TopTabStrip:
               return null;
            default:
               return null;
         }
      }

      /// <summary>
      /// A menu item's path is its owning button's path with the menu header added. Returns an
      /// empty path when the menu item has no owning button.
      /// </summary>
      private string GetPathForLinkedMenuItem(RadMenuItem menuItem)
      {
         IRibbonButton button = menuItem.GetOwnerButton();

         if (button == null)
         {
            return string.Empty;
         }

         string menuItemHeader = string.Empty;

         // Only a string header, or a Grid header holding a TextBlock, gives header text. Any
         // other header type leaves the text empty.
         if (menuItem.Header is string)
         {
            menuItemHeader = menuItem.Header as string;
         }
         else if (menuItem.Header is Grid)
         {
            menuItemHeader = (menuItem.Header as Grid).GetChildOfType<TextBlock>().Text;
         }

         string pathArrow = TextManager.Current["hfui_PathArrow"];

         // The button's path is built by the command linked to that button, which may be a
         // different RibbonUICommand. So the path reflects that command's label. Buttons without
         // such a command fall back to the hfui_UnknownPath format.
         if (button is IRibbonLinkedUIElement && ((IRibbonLinkedUIElement)button).LinkedRibbonUICommand is RibbonUICommand)
         {
            return ((RibbonUICommand)((IRibbonLinkedUIElement)button).LinkedRibbonUICommand).GetPathForLinkedButton(button) + " " + TextManager.Current["hfui_PathFormatMenu", pathArrow, menuItemHeader];
         }
         return TextManager.Current["hfui_UnknownPath", pathArrow, menuItemHeader];
      }

      private RadRibbonTab GetRibbonTabForLinkedMenuItem(RadMenuItem menuItem)
      {
         IRibbonButton button = menuItem.GetOwnerButton();

         if (button == null)
         {
            return null;
         }
         return GetRibbonTabForTabBasedControl(button as Control);
      }

      /// <summary>
      /// Builds the tab, group and command path. Returns empty when the control has no owning tab
      /// or no owning group.
      /// </summary>
      private string GetPathForTabBasedControl(Control control, string commandText)
      {
         RadRibbonTab tab = GetRibbonTabForTabBasedControl(control);

         if (tab == null)
         {
            return String.Empty;
         }

         RadRibbonGroup group = control.GetOwnerGroup();

         if (group == null)
         {
            return String.Empty;
         }

         // A null or blank group header is replaced with the hfui_UnnamedGroup text.
         string groupText = group.Header?.ToString() ?? String.Empty;

         if (groupText.IsBlank())
         {
            groupText = TextManager.Current["hfui_UnnamedGroup"];
         }

         string pathArrow = TextManager.Current["hfui_PathArrow"];        

         return TextManager.Current["hfui_PathFormat", tab.Header.ToString(), pathArrow, groupText, pathArrow, commandText];
      }

      private RadRibbonTab GetRibbonTabForTabBasedControl(Control control)
      {
         return control.GetOwnerTab();
      }

      /// <summary>
      /// The quick access toolbar has no tab or group, so the path is just the toolbar name and the
      /// command text.
      /// </summary>
      private string GetPathForQATBasedControl(string commandText)
      {
         string pathArrow = TextManager.Current["hfui_PathArrow"];
         string qatText = TextManager.Current["hfui_PathQuickAccessToolbar"];
         return TextManager.Current["hfui_PathFormatQAT", qatText, pathArrow, commandText];
      }

      private string GetPathForTopTabStripBasedControl(string commandText)
      {
         string pathArrow = TextManager.Current["hfui_PathArrow"];
         string topTabStripText = TextManager.Current["hfui_TopTabStrip"];
         return TextManager.Current["hfui_PathFormatTopTabStrip", topTabStripText, pathArrow, commandText];
      }

      /// <summary>
      /// Uses the same hfui_PathFormat as tab paths, with the backstage name in place of the tab
      /// and the item header in place of the group. The last part is always this command's cleaned
      /// label.
      /// </summary>
      private string GetPathForBackstageBasedControl(string backstageItemText)
      {
         string pathArrow = TextManager.Current["hfui_PathArrow"];
         string backstageText = TextManager.Current["hfui_PathBackstage"];
         return TextManager.Current["hfui_PathFormat", backstageText, pathArrow, backstageItemText, pathArrow, GetCleanLabel()];
      }

      /// <summary>
      /// A group link has no text of its own, so this command's cleaned label is used as the last
      /// path part. Returns empty when the group has no owning tab.
      /// </summary>
      private string GetPathForDialogLauncher(RadRibbonGroup ribbonGroup)
      {
         RadRibbonTab tab = GetRibbonTabForDialogLauncher(ribbonGroup);

         if (tab == null)
         {
            return String.Empty;
         }

         string pathArrow = TextManager.Current["hfui_PathArrow"];

         // Only a null group header is replaced with the unnamed group text here. A blank,
         // non-null header is used as it is.
         return TextManager.Current["hfui_PathFormat", tab.Header.ToString(), pathArrow, ribbonGroup.Header?.ToString() ?? TextManager.Current["hfui_UnnamedGroup"], pathArrow, GetCleanLabel()];
      }

      private RadRibbonTab GetRibbonTabForDialogLauncher(RadRibbonGroup ribbonGroup)
      {
         return ribbonGroup.GetOwnerTab();
      }

      #endregion

      #region Private Properties

      /// <summary>
      /// Derived classes can set the key but cannot read it back. A new key only takes effect while
      /// the cached label is still blank.
      /// </summary>
      protected string LabelKey { private get; set; }

      private string ToolTipTitleKey { get; set; }

      private string ToolTipDescriptionKey { get; set; }

      /// <summary>
      /// Each kind list is created on first access, so callers of these properties never see null.
      /// </summary>
      private IList<FrameworkElement> LinkedRegularButtons => m_linkedRegularButtons ?? (m_linkedRegularButtons = new List<FrameworkElement>());

      private IList<FrameworkElement> LinkedToggleButtons => m_linkedToggleButtons ?? (m_linkedToggleButtons = new List<FrameworkElement>());

      private IList<FrameworkElement> LinkedDropDownOnlyButtons => m_linkedDropDownOnlyButtons ?? (m_linkedDropDownOnlyButtons = new List<FrameworkElement>());
      
      private IList<FrameworkElement> LinkedDropDownButtons => m_linkedDropDownButtons ?? (m_linkedDropDownButtons = new List<FrameworkElement>());

      private IList<FrameworkElement> LinkedDropDownToggleButtons => m_linkedDropDownToggleButtons ?? (m_linkedDropDownToggleButtons = new List<FrameworkElement>());

      private IList<FrameworkElement> LinkedMenus => m_linkedMenus ?? (m_linkedMenus = new List<FrameworkElement>());

      private IList<FrameworkElement> LinkedCheckedMenus => m_linkedCheckedMenus ?? (m_linkedCheckedMenus = new List<FrameworkElement>());

      private IList<FrameworkElement> LinkedToggleMenus => m_linkedToggleMenus ?? (m_linkedToggleMenus = new List<FrameworkElement>());

      private IList<FrameworkElement> LinkedRibbonGroups => m_linkedRibbonGroups ?? (m_linkedRibbonGroups = new List<FrameworkElement>());

      private IList<FrameworkElement> LinkedBackstageItems => m_linkedBackstageItems ?? (m_linkedBackstageItems = new List<FrameworkElement>());

      private string m_label;
      private string m_toolTipTitle;
      private string m_toolTipDescription;
      private IList<FrameworkElement> m_linkedRegularButtons;
      private IList<FrameworkElement> m_linkedToggleButtons;
      private IList<FrameworkElement> m_linkedDropDownOnlyButtons;
      private IList<FrameworkElement> m_linkedDropDownButtons;
      private IList<FrameworkElement> m_linkedDropDownToggleButtons;
      private IList<FrameworkElement> m_linkedMenus;
      private IList<FrameworkElement> m_linkedCheckedMenus;
      private IList<FrameworkElement> m_linkedToggleMenus;
      private IList<FrameworkElement> m_linkedRibbonGroups;
      private IList<FrameworkElement> m_linkedBackstageItems;

      #endregion

      #region Private Members

      /// <summary>
      /// Delegate type passed to Dispatcher.BeginInvoke to call InvokeCommand with the command
      /// parameter.
      /// </summary>
      private delegate void InvokeCommandDelegate(object parameter);
      private FrameworkElement DispatcherElement { get; set; }
      private const string SPACE_STRING = " ";
      /// <summary>
      /// Reset by Execute and set by DispatcherOperation_Completed under the lock, so AfterComplete
      /// runs at most once per cycle.
      /// </summary>
      private bool DispatchOperationCompletedHandled { get; set; }
      /// <summary>
      /// Per-instance lock used only by DispatcherOperation_Completed.
      /// </summary>
      private object m_thisLock = new object();

      #endregion
   }
}
