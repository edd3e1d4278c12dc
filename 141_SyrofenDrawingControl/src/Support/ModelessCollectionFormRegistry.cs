/*
 * Keeps at most one modeless editor form per field name, filing each in a nested map keyed by
 * project, then field name, then an integer id. ShowForm files forms under a private placeholder
 * project and the fixed id NOID: it creates a form through the caller's delegate the first time
 * and restores and focuses the existing one afterwards. When a form closes, Form_Closed uses the
 * project/field pair stored in the form's Tag to drop its entry. Initialize hooks the
 * project-closed event, which closes and forgets every form filed under the closing project, and
 * Dispose unhooks it.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Support;

namespace Syrofen.Drawing.Control.Support
{
  public class ModelessCollectionFormRegistry : IDisposable
  {
    #region Fields

    /// <summary>
    /// Shared instance handed out by Current, created on first access.
    /// </summary>
    private static ModelessCollectionFormRegistry m_formRegistry;
    /// <summary>
    /// Project, then field name, then id, then form; every entry added in the shown code uses the
    /// id NOID.
    /// </summary>
    private IDictionary<IProject, IDictionary<string, 
      IDictionary<int, Form>>> m_projectFormMap;
    /// <summary>
    /// Every form added by ShowForm is stored under this id, so each field name maps to at most one
    /// form.
    /// </summary>
    private const int NOID = 0;

    /// <summary>
    /// One placeholder per registry instance; its reference is the key under which ShowForm files
    /// all forms.
    /// </summary>
    private IProject m_nullProject = new NullProject();

    #endregion Fields

    #region Constructors

    public ModelessCollectionFormRegistry()
    {
    }

    #endregion Constructors

    #region Public Methods

    /// <summary>
    /// Removing before adding keeps a single handler when Initialize is called more than once with
    /// the same channel, since a remove with no matching handler does nothing. A null channel
    /// subscribes nothing.
    /// </summary>
    public void Initialize(IProjectEventChannel projectEventChannel)
    {
      ProjectEventChannel = projectEventChannel;
      if (ProjectEventChannel != null)
      {
        ProjectEventChannel.ProjectClosed -= new ProjectEventHandler(HandleProjectClosed);
        ProjectEventChannel.ProjectClosed += new ProjectEventHandler(HandleProjectClosed);
      }
    }

    /// <summary>
    /// Only unhooks the project-closed handler; forms still open stay open and stay in the map.
    /// </summary>
    public void Dispose()
    {
      if (ProjectEventChannel != null)
      {
        ProjectEventChannel.ProjectClosed -= new ProjectEventHandler(HandleProjectClosed);
      }
      ProjectEventChannel = null;
    }

    /// <summary>
    /// Closes every live form filed under the project, then drops the project's whole entry; an
    /// unknown project is a no-op.
    /// </summary>
    public void Close(IProject project)
    {
      if (!ProjectFormMap.ContainsKey(project)) return;
      IDictionary<string, IDictionary<int, Form>> formItems =
        ProjectFormMap[project];
      foreach (KeyValuePair<string, IDictionary<int, Form>> item in formItems)
      {
        foreach (KeyValuePair<int, Form> form in item.Value)
        {
          if (form.Value != null && !form.Value.IsDisposed)
          {
            form.Value.Close();
          }
        }
      }

      ProjectFormMap.Remove(project);
    }

    /// <summary>
    /// Null and disposed forms are not counted, so a project whose entries all hold such forms
    /// reports false, as does a project with no entry.
    /// </summary>
    public bool HasOpenEditors(IProject project)
    {
      if (!ProjectFormMap.ContainsKey(project)) return false;
      int count = 0;
      IDictionary<string, IDictionary<int, Form>> formItems =
        ProjectFormMap[project];
      foreach (KeyValuePair<string, IDictionary<int, Form>> item in formItems)
      {
        foreach (KeyValuePair<int, Form> form in item.Value)
        {
          if (form.Value != null && !form.Value.IsDisposed)
          {
            count++;
          }
        }
      }
      return (count > 0);
    }

    /// <summary>
    /// Three cases: an unknown field name creates, files and shows a new form; a known field whose
    /// NOID entry is gone creates and files a replacement; otherwise the filed form is restored.
    /// Every path that gets a form ends by bringing it to the front.
    /// </summary>
    public void ShowForm(string fieldName, CreateFormDelegate createFormDelegate, object ownerWindow)
    {
    	if (!ProjectFormMap.ContainsKey(EmptyProject)) ProjectFormMap.Add(EmptyProject, new Dictionary<string, IDictionary<int, Form>>());

      Form modeless = null;
      bool needsToBeShown = false;

      if (!ProjectFormMap[EmptyProject].ContainsKey(fieldName))
      {
        modeless = createFormDelegate.Invoke();
        // A null form registers nothing: the field entry is only added after this check.
        if (modeless == null)
        {
          return;
        }
        ProjectFormMap[EmptyProject].Add(fieldName, new Dictionary<int, Form>());
        ProjectFormMap[EmptyProject][fieldName].Add(NOID, modeless);
        needsToBeShown = true;
      }
      else
      {
        if (!ProjectFormMap[EmptyProject][fieldName].ContainsKey(NOID))
        {
          modeless = createFormDelegate.Invoke();
          ProjectFormMap[EmptyProject][fieldName].Add(NOID, modeless);
          needsToBeShown = true;
        }
        else
        {
          // The reused form was hooked to Form_Closed when first shown, so it is not hooked again.
          modeless = ProjectFormMap[EmptyProject][fieldName][NOID];
          needsToBeShown = false;
        }
      }

      if (needsToBeShown)
      {
        // Form_Closed reads this pair to find the entry to remove; it replaces any Tag the
        // delegate set.
        modeless.Tag = new KeyValuePair<IProject, string>(EmptyProject, fieldName);
        modeless.FormClosed += new FormClosedEventHandler(Form_Closed);
        FormLibrary.Show(modeless, ownerWindow);
      }
      else
      {
        FormLibrary.RestoreWindow(modeless);
      }
      FormLibrary.BringToFrontAndFocus(modeless);
    }

    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// Unhooks itself, then removes the NOID entry for the project and field in the Tag, and the
    /// field entry once it is empty. The project entry is kept even when it has no fields left.
    /// Forms whose Tag is not such a pair are only unhooked.
    /// </summary>
    private void Form_Closed(object sender, FormClosedEventArgs e)
    {
      Form form = (Form)sender;
      form.FormClosed -= new FormClosedEventHandler(Form_Closed);
      if (form.Tag is KeyValuePair<IProject, string>)
      {
        KeyValuePair<IProject, string> projectFormPair =
          (KeyValuePair<IProject, string>)form.Tag;
        IProject project = projectFormPair.Key;
        string featurePointName = projectFormPair.Value;
        if (ProjectFormMap.ContainsKey(project))
        {
          if (ProjectFormMap[project].ContainsKey(featurePointName))
          {
            if (ProjectFormMap[project][featurePointName].ContainsKey(NOID))
            {
              ProjectFormMap[project][featurePointName].Remove(NOID);
              if (ProjectFormMap[project][featurePointName].Count == 0)
              {
                ProjectFormMap[project].Remove(featurePointName);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Each form is unhooked from Form_Closed before it is closed, so the close does not edit these
    /// dictionaries while they are being enumerated; the whole project entry is removed afterwards.
    /// </summary>
    private void HandleProjectClosed(object aobject, ProjectEventArgs apea)
    {
      IProject project = apea.Project;
      if (ProjectFormMap.ContainsKey(project))
      {
        IDictionary<string, IDictionary<int, Form>> formItems =
          ProjectFormMap[project];
        foreach (KeyValuePair<string, IDictionary<int, Form>> item in formItems)
        {
          IDictionary<int, Form> formObjIDs = item.Value;
          foreach (KeyValuePair<int, Form> form in formObjIDs)
          {
            if (form.Value != null && !form.Value.IsDisposed)
            {
              form.Value.FormClosed -= new FormClosedEventHandler(Form_Closed);
              form.Value.Close();
            }
          }
        }
        ProjectFormMap.Remove(project);
      }
    }

    #endregion Private Methods

    #region Properties

    public static ModelessCollectionFormRegistry Current
    {
      get {
        if (m_formRegistry == null) m_formRegistry = new ModelessCollectionFormRegistry();
        return m_formRegistry; }
    }

    /// <summary>
    /// Created on first use, so the map is never null for callers.
    /// </summary>
    private IDictionary<IProject, IDictionary<string, 
      IDictionary<int, Form>>> ProjectFormMap
    {
      get
      {
        if (m_projectFormMap == null) m_projectFormMap = new Dictionary<IProject, IDictionary<string, IDictionary<int, Form>>>();
        return m_projectFormMap;
      }
    }
    
    private IProjectEventChannel ProjectEventChannel { get; set; }

    private IProject EmptyProject
    {
      get { return m_nullProject; }
    }

    #endregion Properties

    #region Nested Types

    /// <summary>
    /// Inert IProject used only as a map key: its methods do nothing, its setters ignore values,
    /// and its getters return fixed values, empty strings or null.
    /// </summary>
    private class NullProject : IProject
    {
      #region IProject Members

      public NullProject()
      {
      }

      public void Close(ProjectProperties app)
      {
      }

      public void Close()
      {
      }

      public void Create(ProjectProperties app)
      {
      }

      public void Create(string astringLocation)
      {
      }

      public void Open(ProjectProperties app)
      {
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

      public bool AllowEdit
      {
        get { return true; }
        set { }
      }

      public bool AllowSave
      {
        get { return false; }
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
        get { return ProjectMode.Empty; }
      }

      public Syrofen.Framework.Manager.NumericPresentationManager NumericPresentationManager
      {
        get { return null; }
      }

      public IProjectOptions Options
      {
        get { return null; }
      }

      public IProjectManager ProjectManager
      {
        get { return null; }
      }

      public ReportOptionsBase ProjectReportOptions
      {
        get { return null; }
      }

      public ProjectSize ProjectSize
      {
        get { return ProjectSize.Empty; }
      }

      public Syrofen.Framework.Support.UndoManager UndoManager
      {
        get { return null; }
      }

      public Syrofen.Framework.Manager.IUserNotificationManager UserNotificationManager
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
    # endregion Nested Types
  }
}
