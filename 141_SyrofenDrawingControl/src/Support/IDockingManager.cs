/*
 * Defines the host of docking windows and project documents. It creates docking managers, adds
 * windows to them, and shows or hides them by name. It also opens, selects, retitles and closes
 * documents per project, and saves or restores its layout through a file. It exposes the drawing
 * control and raises ToolChanged. Because it is IDisposable, whoever owns it must dispose it.
 */
using Syrofen.Drawing.Tools;
using Syrofen.Framework.Application;
using Syrofen.Support.Storage;
using Syrofen.Drawing.Windows.Forms.Components;
using System;

namespace Syrofen.Drawing.Control.Support
{
   public interface IDockingManager : IDisposable
   {
      event ToolChangedEventHandler ToolChanged;

      void Save(string filename, IStorageWriteContext context);
      void Load(string filename);
      void InitializeText();
      bool HasActiveDocument { get; }
      string DocumentText { get; set; }
      void SetCaptionFor(string name, string caption);
      GLDrawingControl DrawingControl { get; }
      void SetDefaultLayout(bool reset);
      void CreateDockingManagers();
      void AddDocument(IProject project);
      void AddDockingWindow(string dockingManagerName, string resource);
      void InitializeDockingManagerControls();
      void DisplayDockingManager(string name, bool visible, bool bringToTop);
      void HideWindows();
      
      void CloseActiveDocument(IProject project);
      void CloseAllDocuments();
      void SelectDocumentFor(IProject project);
      void UpdateDocumentTextFor(IProject project);
      void ActivateNextDocument();
      string DockingSettingsFilename { get; }
   }
}
