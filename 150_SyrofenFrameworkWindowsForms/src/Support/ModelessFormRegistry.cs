/*
 * Keeps track of modeless forms by project, then form type, then integer id, so showing a form
 * that is already registered restores and focuses it instead of creating a second one. Forms shown
 * without a project are filed under a NullProject key that belongs to this registry. ShowForm adds
 * entries and hooks FormClosed. When the user closes a form, Form_Closed or FakeModalForm_Closed
 * removes its entry. The CloseForm methods and the ProjectClosed handler close forms themselves,
 * after unhooking Form_Closed. Initialize must run before a fake-modal form is shown, because that
 * path reaches the application event channel through the channel Initialize stores.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Support
{
  /// <summary>
  /// Factory that ShowForm calls only when no form is registered for the requested project, type
  /// and id. Returning null cancels the show.
  /// </summary>
  public delegate SyrofenForm CreateFormDelegate();

  /// <summary>Registry for open forms.</summary>
  public class ModelessFormRegistry : IDisposable
  {
    #region Constructors

    /// <summary>ctor</summary>
    public ModelessFormRegistry()
    {
    }


    /// <summary>
    /// Hooks ProjectClosed so that a project's forms close with it. The handler is removed before
    /// it is added, so a repeated call cannot subscribe twice and run HandleProjectClosed twice per
    /// event. A null channel is still stored, but no event is hooked.
    /// </summary>
    public void Initialize(IProjectEventChannel projectEventChannel)
    {
      ProjectEventChannel = projectEventChannel;

      if (ProjectEventChannel != null)
      {
        ProjectEventChannel.ProjectClosed -= HandleProjectClosed;
        ProjectEventChannel.ProjectClosed += HandleProjectClosed;
      }
    }
    #endregion

    #region IDisposable Members

    /// <summary>
    /// Only unhooks ProjectClosed and drops the channel. Registered forms stay open and stay in the
    /// map, and the shared instance returned by Current is not replaced.
    /// </summary>
    public void Dispose()
    {
      if (ProjectEventChannel != null)
      {
        ProjectEventChannel.ProjectClosed -= HandleProjectClosed;
      }

      ProjectEventChannel = null;
    }
    #endregion

    #region Static Members

    //===========================
    // Static Members
    //===========================
    public static ModelessFormRegistry Current
    {
      // Creates one shared registry on the first read. Initialize is not called here, so callers
      // must wire the channel themselves.
      get
      {
        if (m_formRegistry == null)
        {
          m_formRegistry = new ModelessFormRegistry();
        }
        return m_formRegistry;
      }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Closes the forms of the type that were shown without a project, that is, those filed under
    /// the NullProject key.
    /// </summary>
    public void CloseFormsOfType(Type formType)
    {
      CloseFormForProject(EmptyProject, formType);
    }


    /// <summary>
    /// Closes the one form registered under the id and removes its entry. Form_Closed is unhooked
    /// first so the close does not try to remove the same entry a second time. An entry whose form
    /// is null or already disposed is left in place, and emptied type and project maps are kept.
    /// </summary>
    public void CloseFormForProject(IProject project, Type formType, int id)
    {
      if (ProjectFormMap.ContainsKey(project))
      {
        if (ProjectFormMap[project].ContainsKey(formType))
        {
          if (ProjectFormMap[project][formType].ContainsKey(id))
          {
            SyrofenForm hForm = ProjectFormMap[project][formType][id];

            if (hForm != null && !hForm.IsDisposed)
            {
              hForm.FormClosed -= Form_Closed;
              hForm.Close();

              ProjectFormMap[project][formType].Remove(id);
            }
          }
        }
      }
    }


    /// <summary>
    /// Closes every form of the type for the project, whatever its id. It then drops the type entry
    /// and, if no other type remains, the project entry. Form_Closed is unhooked before each Close
    /// because that handler removes entries from idFormMap while the foreach is still walking it.
    /// For example, if a project has forms of types A and B, closing A keeps the project entry, and
    /// closing B afterwards removes it.
    /// </summary>
    public void CloseFormForProject(IProject project, Type formType)
    {
      if (ProjectFormMap.ContainsKey(project))
      {
        var formTypeFormMap = ProjectFormMap[project];

        if (formTypeFormMap.ContainsKey(formType))
        {
          IDictionary<int, SyrofenForm> idFormMap = formTypeFormMap[formType];

          foreach (var variable in idFormMap)
          {
            if (variable.Value != null && !variable.Value.IsDisposed)
            {
              variable.Value.FormClosed -= Form_Closed;
              variable.Value.Close();
            }
          }
          formTypeFormMap.Remove(formType);
        }

        if (formTypeFormMap.Count == 0)
        {
          ProjectFormMap.Remove(project);
        }
      }
    }


    /// <summary>
    /// A null project means the NullProject key, as in the ShowForm overloads without a project.
    /// Only the presence of the type entry is checked, not any particular id.
    /// </summary>
    public bool IsFormOpen(IProject project, Type formType)
    {
      IProject proj = (project == null) ? EmptyProject : project;

      if (ProjectFormMap.ContainsKey(proj))
      {
        var formTypeFormMap = ProjectFormMap[proj];

        if (formTypeFormMap.ContainsKey(formType))
        {
          return true;
        }
      }
      return false;
    }


    /// <summary>
    /// Unlike the overload without an id, this one does not map a null project to NullProject; it
    /// simply returns false.
    /// </summary>
    public bool IsFormOpen(IProject project, Type formType, int id)
    {
      if (project == null)
      {
        return false;
      }

      return ProjectFormMap.ContainsKey(project) &&
             ProjectFormMap[project].ContainsKey(formType) &&
             ProjectFormMap[project][formType].ContainsKey(id);
    }


    /// <summary>
    /// A null project maps to NullProject. The form returned is the one under id 0, which is the id
    /// every ShowForm overload without an id argument registers.
    /// </summary>
    public Form GetForm(IProject project, Type formType)
    {
      IProject proj = (project == null) ? EmptyProject : project;

      if (ProjectFormMap.ContainsKey(proj))
      {
        var formTypeFormMap = ProjectFormMap[proj];

        if (formTypeFormMap.ContainsKey(formType))
        {
          return formTypeFormMap[formType][0];
        }
      }
      return null;
    }


    /// <summary>
    /// Returns null when any of the three keys is missing.
    /// </summary>
    public Form GetForm(IProject project, Type formType, int id)
    {
      if (ProjectFormMap.ContainsKey(project))
      {
        if (ProjectFormMap[project].ContainsKey(formType))
        {
          if (ProjectFormMap[project][formType].ContainsKey(id))
          {
            return ProjectFormMap[project][formType][id];
          }
        }
      }

      return null;
    }


    /// <summary>Shows a form of the specified type.  If form not currently open
    /// then open one and store reference to form in registry.  If there is already a
    /// form of the specified type displayed then activate it.</summary>
    public void ShowForm(Type formType, CreateFormDelegate createFormDelegate, object ownerWindow)
    {
      // Files the form under NullProject and id 0, on the ordinary modeless path, with the default
      // open and close change types.
      ShowForm(EmptyProject, 0, formType, createFormDelegate, ownerWindow, false,
        ApplicationChangeType.FormOpened, ApplicationChangeType.FormClosed, null);
    }


    /// <summary>Shows a form of the specified type.  If form not currently open
    /// then open one and store reference to form in registry.  If there is already a
    /// form of the specified type displayed then activate it.</summary>
    public void ShowForm(IProject project, Type formType, CreateFormDelegate createFormDelegate, object ownerWindow)
    {
      // Uses id 0 and the default change types, so each type can have only one form per project
      // through this overload.
      ShowForm(project, 0, formType, createFormDelegate, ownerWindow, false,
        ApplicationChangeType.FormOpened, ApplicationChangeType.FormClosed, null);
    }


    /// <summary>Shows a form of the specified type.  If form not currently open
    /// then open one and store reference to form in registry.  If there is already a
    /// form of the specified type displayed then activate it.</summary>
    public void ShowForm(IProject project, Type formType, CreateFormDelegate createFormDelegate, object ownerWindow, bool isFakeModal,
      ApplicationChangeType applicationChangeTypeOnOpen, ApplicationChangeType applicationChangeTypeOnClose)
    {
      // Forwards with no data attached to the open change.
      ShowForm(project, formType, createFormDelegate, ownerWindow, isFakeModal,
        applicationChangeTypeOnOpen, applicationChangeTypeOnClose, null);
    }


    /// <summary>Shows a form of the specified type.  If form not currently open
    /// then open one and store reference to form in registry.  If there is already a
    /// form of the specified type displayed then activate it.</summary>
    public void ShowForm(IProject project, Type formType, CreateFormDelegate createFormDelegate, object ownerWindow, bool isFakeModal,
      ApplicationChangeType applicationChangeTypeOnOpen, ApplicationChangeType applicationChangeTypeOnClose, object dataOnOpen)
    {
      // Id 0 is used, so a second call for the same project and type reuses the first form.
      ShowForm(project, 0, formType, createFormDelegate, ownerWindow, isFakeModal,
        applicationChangeTypeOnOpen, applicationChangeTypeOnClose, dataOnOpen);
    }


    /// <summary>Shows a form of the specified type.  If form not currently open
    /// then open one and store reference to form in registry.  If there is already a
    /// form of the specified type displayed then activate it.</summary>
    public void ShowForm(IProject project, int id, Type formType, CreateFormDelegate createFormDelegate, object ownerWindow)
    {
      // Takes the ordinary modeless path with the default change types.
      ShowForm(project, id, formType, createFormDelegate, ownerWindow, false,
        ApplicationChangeType.FormOpened, ApplicationChangeType.FormClosed, null);
    }


    /// <summary>Shows a form of the specified type.  If form not currently open
    /// then open one and store reference to form in registry.  If there is already a
    /// form of the specified type displayed then activate it.</summary>
    public void ShowForm(IProject project, int id, Type formType, CreateFormDelegate createFormDelegate, object ownerWindow, bool isFakeModal,
      ApplicationChangeType applicationChangeTypeOnOpen, ApplicationChangeType applicationChangeTypeOnClose, object dataOnOpen)
    {
      // The project entry is created before the factory runs, and it stays even if the factory
      // returns null.
      if (!ProjectFormMap.ContainsKey(project))
      {
        ProjectFormMap.Add(project, new Dictionary<Type, IDictionary<int, SyrofenForm>>());
      }

      SyrofenForm formForm = null;
      bool createFormInstance = false;

      // There are three cases: no form of the type yet, the type present but not this id, or a
      // form already registered. The first two call the factory and register its form; the last
      // reuses the registered form. For example, showing type T with id 1 and then id 2 for one
      // project creates two forms, and showing id 1 again brings back the first.
      if (!ProjectFormMap[project].ContainsKey(formType))
      {
        formForm = createFormDelegate();
        if (formForm == null)
        {
          return;
        }

        ProjectFormMap[project].Add(formType, new Dictionary<int, SyrofenForm>());

        ProjectFormMap[project][formType].Add(id, formForm);
        createFormInstance = true;
      }
      else if (!ProjectFormMap[project][formType].ContainsKey(id))
      {
        formForm = createFormDelegate();
        if (formForm == null)
        {
          return;
        }

        ProjectFormMap[project][formType].Add(id, formForm);
        createFormInstance = true;
      }
      else
      {
        formForm = ProjectFormMap[project][formType][id];
        createFormInstance = false;
      }


      // Only a newly created form is hooked and shown, because a reused form was hooked when it
      // was registered.
      if (createFormInstance)
      {
        // Ordinary modeless forms store their project and id in RegistryKey so that Form_Closed
        // can find their entry when they close.
        if (!isFakeModal)
        {
          formForm.RegistryKey = new KeyValuePair<IProject, int>(project, id);
          formForm.FormClosed += Form_Closed;
        }
        else
        {
          // Fake-modal forms disable the owner window to imitate a modal dialog and announce the
          // open change with dataOnOpen. They keep the project, owner window and close change type
          // in FakeModalRegistryKey, which FakeModalForm_Closed reads to undo all of this. The
          // cast requires the channel passed to Initialize to be a ProjectManagerBase.
          FormLibrary.DisableOwnerWindow(ownerWindow);
          ((ProjectManagerBase)ProjectEventChannel).ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(formForm, applicationChangeTypeOnOpen, dataOnOpen);

          formForm.FakeModalRegistryKey = new KeyValuePair<IProject, KeyValuePair<object, ApplicationChangeType>>(project,
            new KeyValuePair<object, ApplicationChangeType>(ownerWindow, applicationChangeTypeOnClose));
          formForm.FormClosed += FakeModalForm_Closed;
        }

        FormLibrary.Show(formForm, ownerWindow);
      }
      else
      {
        // An already registered form is restored through FormLibrary rather than shown again.
        FormLibrary.RestoreWindow(formForm);
      }
      // New and existing forms alike end up in front with focus.
      FormLibrary.BringToFrontAndFocus(formForm);

    }
    #endregion

    #region Private Members

    //===========================
    // Private Members
    //===========================
    private static ModelessFormRegistry m_formRegistry = null;
    /// <summary>
    /// Maps project to form type to id. It is created on first use by ProjectFormMap.
    /// </summary>
    private IDictionary<IProject, IDictionary<Type, IDictionary<int, SyrofenForm>>> m_projectFormMap = null;
    /// <summary>
    /// Key for forms shown without a project. NullProject does not override Equals, so the key
    /// matches only this instance, and each registry has its own.
    /// </summary>
    private IProject m_nullProject = new NullProject();

    /// <summary>
    /// Handles the close of a fake-modal form. It removes the form's entry and, if that empties it,
    /// the type entry, then announces the stored close change type and re-enables the stored owner
    /// window. The project comes from FakeModalRegistryKey, the type is the form's runtime type,
    /// and the id is always 0, which is what the overloads without an id register.
    /// </summary>
    private void FakeModalForm_Closed(object sender, FormClosedEventArgs e)
    {
      SyrofenForm hForm = (SyrofenForm)sender;
      hForm.FormClosed -= Form_Closed;

      var projectOwnerWindowAndChange = hForm.FakeModalRegistryKey;
      IProject project = projectOwnerWindowAndChange.Key;

      const int key = 0;

      if (ProjectFormMap.ContainsKey(project))
      {
        Type formType = hForm.GetType();
        if (ProjectFormMap[project].ContainsKey(formType))
        {
          if (ProjectFormMap[project][formType].ContainsKey(key))
          {
            ProjectFormMap[project][formType].Remove(key);

            if (ProjectFormMap[project][formType].Count == 0)
            {
              ProjectFormMap[project].Remove(formType);
            }
          }
        }
      }

      ((ProjectManagerBase)ProjectEventChannel).ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(hForm, projectOwnerWindowAndChange.Value.Value);
      FormLibrary.EnableOwnerWindow(projectOwnerWindowAndChange.Value.Key);
    }


    /// <summary>
    /// Removes a closed ordinary form using the project and id saved in RegistryKey. The type key
    /// is the form's runtime type, so the entry is found only when ShowForm was given that same
    /// type. An emptied type entry is removed, but the project entry stays.
    /// </summary>
    private void Form_Closed(object sender, FormClosedEventArgs e)
    {
      SyrofenForm hForm = (SyrofenForm)sender;
      hForm.FormClosed -= Form_Closed;

      var projectIdPair = hForm.RegistryKey;
      IProject project = projectIdPair.Key; // Key
      int id = projectIdPair.Value; // Value

      if (ProjectFormMap.ContainsKey(project))
      {
        Type formType = hForm.GetType();

        if (ProjectFormMap[project].ContainsKey(formType))
        {
          if (ProjectFormMap[project][formType].ContainsKey(id))
          {
            ProjectFormMap[project][formType].Remove(id);

            if (ProjectFormMap[project][formType].Count == 0)
            {
              ProjectFormMap[project].Remove(formType);
            }
          }
        }
      }
    }


    /// <summary>
    /// Closes every form still registered for the closed project, skipping null or disposed ones,
    /// and then drops the whole project entry. Form_Closed is unhooked first because the entry is
    /// removed at the end anyway.
    /// </summary>
    private void HandleProjectClosed(object aobject, ProjectEventArgs apea)
    {
      IProject project = apea.Project;

      if (ProjectFormMap.ContainsKey(project))
      {
        IDictionary<Type, IDictionary<int, SyrofenForm>> formTypeForRemainingIdsMap = ProjectFormMap[project];

        // Over copies of the maps: a fake-modal form's close (FakeModalForm_Closed) removes it from them.
        foreach (KeyValuePair<Type, IDictionary<int, SyrofenForm>> pairOfTypeAndRemainingIdsFormMap
          in new List<KeyValuePair<Type, IDictionary<int, SyrofenForm>>>(formTypeForRemainingIdsMap))
        {
          IDictionary<int, SyrofenForm> remainingIdsFormMap = pairOfTypeAndRemainingIdsFormMap.Value;
          foreach (KeyValuePair<int, SyrofenForm> pairOfRemainingIdAndForm in new List<KeyValuePair<int, SyrofenForm>>(remainingIdsFormMap))
          {
            if (pairOfRemainingIdAndForm.Value != null && !pairOfRemainingIdAndForm.Value.IsDisposed)
            {
              pairOfRemainingIdAndForm.Value.FormClosed -= Form_Closed;
              pairOfRemainingIdAndForm.Value.Close();
            }
          }
        }

        ProjectFormMap.Remove(project);
      }
    }
    #endregion

    #region Properties

    /// <summary>
    /// Creates the map on first use, so callers never see null.
    /// </summary>
    private IDictionary<IProject, IDictionary<Type, IDictionary<int, SyrofenForm>>> ProjectFormMap
    {
      get
      {
        if (m_projectFormMap == null)
        {
          m_projectFormMap = new Dictionary<IProject, IDictionary<Type, IDictionary<int, SyrofenForm>>>();
        }
        return m_projectFormMap;
      }
    }

    /// <summary>
    /// Set by Initialize and cleared by Dispose. The fake-modal paths cast it to
    /// ProjectManagerBase.
    /// </summary>
    private IProjectEventChannel ProjectEventChannel { get; set; }

    private IProject EmptyProject
    {
      get { return m_nullProject; }
    }
    #endregion

    #region Nested type: NullProject
    /// <summary>
    /// Key object for forms not tied to a project, since Dictionary keys cannot be null. Every
    /// member does nothing or returns a fixed value: empty strings, null services, and flags such
    /// as IsOpen and IsDirty that read true.
    /// </summary>
    private class NullProject : IProject, ILabeled
    {
      public NullProject()
      {
      }

      #region IProject Members

      public bool AllowEdit
      {
        get { return true; }
        set { }
      }

      public bool AllowSave
      {
        get { return false; }
      }

      public void Close(ProjectProperties app)
      {
      }

      public void Close()
      {
      }

      public void Create(string astringLocation)
      {
      }

      public void Create(ProjectProperties app)
      {
      }

      public string FullPath
      {
        get { return string.Empty; }
        set { }
      }

      public bool IsDirty
      {
        get { return true; }
      }

      public bool IsOpen
      {
        get { return true; }
      }

      public bool IsSchemaCurrent
      {
        get { return true; }
      }

      public bool IsUntitled
      {
        get { return true; }
        set { }
      }

      public string LeadFileExtension
      {
        get { return string.Empty; }
      }

      public ProjectMode Mode
      {
        get { return ProjectMode.Reported; }
      }

      public global::Syrofen.Framework.Manager.NumericPresentationManager NumericPresentationManager
      {
        get { return null; }
      }

      public void Open(ProjectProperties app)
      {
      }

      public IProjectOptions Options
      {
        get { return null; }
      }

      public IProjectManager ProjectManager
      {
        get { return null; }
      }

      public global::Syrofen.Framework.Application.ReportOptionsBase ProjectReportOptions
      {
        get { return null; }
      }

      public ProjectSize ProjectSize
      {
        get { return ProjectSize.Small; }
      }

      public void Remove()
      {
      }

      public void Save(ProjectProperties app)
      {
      }

      public void SaveAs(ProjectProperties app)
      {
      }

      public global::Syrofen.Framework.Support.UndoManager UndoManager
      {
        get { return null; }
      }

      public global::Syrofen.Framework.Manager.IUserNotificationManager UserNotificationManager
      {
        get { return null; }
      }

      #endregion


      #region ILabeled Members

      public string Label
      {
        get { return string.Empty; }
      }
      #endregion
    }
    #endregion
  }
}
