// Stand-in for TD.SandDock (outside docking library): the manager that knows the dock controls
// and containers of one form, raises their events, and writes and reads their layout as XML text.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using TD.SandDock.Rendering;

namespace TD.SandDock
{
	public class SandDockManager : Component
	{
		readonly List<DockControl> m_dockControls = new List<DockControl>();
		readonly List<DockContainer> m_containers = new List<DockContainer>();
		DocumentContainer m_documentContainer;
		DockControl m_activeTabbedDocument;
		Form m_ownerForm;

		public SandDockManager()
		{
		}

		/// <summary>
		/// Activates the licensed product. The stand-in holds no licence data and accepts no key,
		/// so the library always runs unactivated.
		/// </summary>
		public static bool ActivateProduct(string licenseKey)
		{
			return false;
		}

		/// <summary>The control whose edges the dock containers are docked to.</summary>
		public Control DockSystemContainer { get; set; }

		public Form OwnerForm
		{
			get { return m_ownerForm; }
			set
			{
				if (m_ownerForm != null)
				{
					m_ownerForm.Load -= OwnerForm_Load;
					m_ownerForm.FormClosed -= OwnerForm_FormClosed;
				}
				m_ownerForm = value;
				if (m_ownerForm != null)
				{
					m_ownerForm.Load += OwnerForm_Load;
					m_ownerForm.FormClosed += OwnerForm_FormClosed;
				}
			}
		}

		public RendererBase Renderer { get; set; }

		public bool SelectTabsOnDrag { get; set; }

		/// <summary>When set, the layout is restored as the owner form loads and saved as it closes.</summary>
		public bool AutoSaveLayout { get; set; }

		public event ShowControlContextMenuEventHandler ShowControlContextMenu;
		public event DockControlEventHandler DockControlActivated;
		public event EventHandler ActiveTabbedDocumentChanged;
		public event DockControlClosingEventHandler DockControlClosing;

		/// <summary>The container of the tabbed documents; null until the first document opens.</summary>
		public DocumentContainer DocumentContainer
		{
			get { return m_documentContainer; }
		}

		public DockControl ActiveTabbedDocument
		{
			get { return m_activeTabbedDocument; }
		}

		internal DockControl ActiveControl { get; private set; }

		public DockControl[] GetDockControls()
		{
			return m_dockControls.ToArray();
		}

		public DockControl[] GetDockControls(DockSituation dockSituation)
		{
			return m_dockControls.FindAll(c => c.DockSituation == dockSituation).ToArray();
		}

		public DockContainer[] GetDockContainers()
		{
			return m_containers.ToArray();
		}

		internal void Register(DockControl control)
		{
			if (!m_dockControls.Contains(control))
				m_dockControls.Add(control);
		}

		internal void Unregister(DockControl control)
		{
			m_dockControls.Remove(control);
			if (ActiveControl == control)
				ActiveControl = null;
			CheckActiveTabbedDocument();
		}

		internal void AddContainer(DockContainer container)
		{
			if (!m_containers.Contains(container))
				m_containers.Add(container);
			if (container is DocumentContainer)
				m_documentContainer = (DocumentContainer)container;
		}

		internal void RemoveContainer(DockContainer container)
		{
			m_containers.Remove(container);
			if (m_documentContainer == container)
				m_documentContainer = null;
		}

		internal DockContainer GetOrCreateContainer(DockStyle dock)
		{
			DockContainer container = m_containers.Find(c => c.Dock == dock && !(c is DocumentContainer));
			if (container == null)
			{
				container = new DockContainer();
				container.Dock = dock;
				container.Manager = this;
				if (DockSystemContainer != null)
					DockSystemContainer.Controls.Add(container);
			}
			return container;
		}

		internal DocumentContainer GetOrCreateDocumentContainer()
		{
			if (m_documentContainer == null)
			{
				DocumentContainer container = new DocumentContainer();
				container.LayoutSystem.Add(new ControlLayoutSystem());
				container.Manager = this;
				if (DockSystemContainer != null)
				{
					DockSystemContainer.Controls.Add(container);
					// The filling control is docked last, so it takes the space the edge containers leave.
					container.BringToFront();
				}
			}
			return m_documentContainer;
		}

		internal void OnDockControlActivated(DockControl control)
		{
			ActiveControl = control;
			if (DockControlActivated != null)
				DockControlActivated(this, new DockControlEventArgs(control));
			CheckActiveTabbedDocument();
		}

		/// <summary>True when the close may go on.</summary>
		internal bool OnDockControlClosing(DockControl control)
		{
			DockControlClosingEventArgs e = new DockControlClosingEventArgs(control, false);
			if (DockControlClosing != null)
				DockControlClosing(this, e);
			return !e.Cancel;
		}

		internal void OnShowControlContextMenu(DockControl control, Point position)
		{
			if (ShowControlContextMenu != null)
				ShowControlContextMenu(this, new ShowControlContextMenuEventArgs(control, position));
		}

		/// <summary>Raises ActiveTabbedDocumentChanged when the selected document tab is another one than before.</summary>
		internal void CheckActiveTabbedDocument()
		{
			DockControl active = null;
			if (m_documentContainer != null)
				foreach (ControlLayoutSystem controlLayout in m_documentContainer.LayoutSystem.ControlLayoutSystems)
					if (controlLayout.SelectedControl != null)
					{
						active = controlLayout.SelectedControl;
						break;
					}
			if (active == m_activeTabbedDocument)
				return;
			m_activeTabbedDocument = active;
			if (ActiveTabbedDocumentChanged != null)
				ActiveTabbedDocumentChanged(this, EventArgs.Empty);
		}

		#region Layout

		/// <summary>
		/// The layout of the docked and closed windows as XML: a Container element for each edge
		/// container with its split tree, and a Window element (Guid attribute) for each window.
		/// Tabbed documents are not part of it.
		/// </summary>
		public string GetLayout()
		{
			StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			using (XmlWriter writer = XmlWriter.Create(text, settings))
			{
				writer.WriteStartElement("Layout");
				foreach (DockContainer container in m_containers)
				{
					if (container is DocumentContainer)
						continue;
					writer.WriteStartElement("Container");
					writer.WriteAttributeString("Dock", container.Dock.ToString());
					writer.WriteAttributeString("ContentSize", XmlConvert.ToString(container.ContentSize));
					WriteLayoutSystem(writer, container.LayoutSystem);
					writer.WriteEndElement();
				}
				writer.WriteStartElement("Closed");
				foreach (DockControl control in m_dockControls)
				{
					if (control is DockableWindow && !control.IsOpen)
					{
						writer.WriteStartElement("Window");
						writer.WriteAttributeString("Guid", control.Guid.ToString());
						writer.WriteEndElement();
					}
				}
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			return text.ToString();
		}

		static void WriteLayoutSystem(XmlWriter writer, LayoutSystemBase layoutSystem)
		{
			SplitLayoutSystem split = layoutSystem as SplitLayoutSystem;
			writer.WriteStartElement(split != null ? "Split" : "Controls");
			writer.WriteAttributeString("Width", XmlConvert.ToString(layoutSystem.WorkingSize.Width));
			writer.WriteAttributeString("Height", XmlConvert.ToString(layoutSystem.WorkingSize.Height));
			if (split != null)
			{
				writer.WriteAttributeString("Orientation", split.SplitMode.ToString());
				foreach (LayoutSystemBase child in split.LayoutSystems)
					WriteLayoutSystem(writer, child);
			}
			else
			{
				ControlLayoutSystem controls = (ControlLayoutSystem)layoutSystem;
				if (controls.SelectedControl != null)
					writer.WriteAttributeString("Selected", controls.SelectedControl.Guid.ToString());
				foreach (DockControl control in controls.Controls)
				{
					writer.WriteStartElement("Window");
					writer.WriteAttributeString("Guid", control.Guid.ToString());
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Applies a layout written by GetLayout. The text is read whole before anything changes;
		/// text that is no such layout throws ArgumentException. Windows the layout names are moved
		/// to their saved places or closed; windows it does not name stay in their container.
		/// </summary>
		public void SetLayout(string layout)
		{
			if (string.IsNullOrEmpty(layout))
				throw new ArgumentException("No layout given.", "layout");

			Dictionary<string, DockControl> windows = new Dictionary<string, DockControl>();
			foreach (DockControl control in m_dockControls)
				if (control is DockableWindow)
					windows[control.Guid.ToString()] = control;

			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			try
			{
				document.LoadXml(layout);
				if (document.DocumentElement == null || document.DocumentElement.Name != "Layout")
					throw new ArgumentException("The text is no docking layout.", "layout");
				Validate(document.DocumentElement);
			}
			catch (XmlException e)
			{
				throw new ArgumentException("The layout is no well-formed XML.", "layout", e);
			}
			catch (FormatException e)
			{
				throw new ArgumentException("The layout holds a value that cannot be read.", "layout", e);
			}
			catch (OverflowException e)
			{
				throw new ArgumentException("The layout holds a value out of range.", "layout", e);
			}

			// Only now, with every value read, do windows move: first the ones the layout names.
			List<DockControl> named = new List<DockControl>();
			List<KeyValuePair<XmlElement, SplitLayoutSystem>> containers = new List<KeyValuePair<XmlElement, SplitLayoutSystem>>();
			List<DockControl> closed = new List<DockControl>();
			foreach (XmlElement element in ChildElements(document.DocumentElement))
			{
				if (element.Name == "Container")
				{
					XmlElement root = element["Split"];
					containers.Add(new KeyValuePair<XmlElement, SplitLayoutSystem>(element,
						root == null ? new SplitLayoutSystem() : (SplitLayoutSystem)ReadLayoutSystem(root, windows, named, true)));
				}
				else if (element.Name == "Closed")
				{
					foreach (XmlElement window in ChildElements(element))
					{
						DockControl control;
						if (windows.TryGetValue(window.GetAttribute("Guid"), out control) && !named.Contains(control))
						{
							closed.Add(control);
							named.Add(control);
						}
					}
				}
			}

			// The windows the layout does not name stay in the container that holds them now.
			Dictionary<DockContainer, List<DockControl>> unnamed = new Dictionary<DockContainer, List<DockControl>>();
			foreach (DockContainer container in m_containers)
			{
				if (container is DocumentContainer)
					continue;
				List<DockControl> kept = new List<DockControl>();
				foreach (ControlLayoutSystem controlLayout in container.LayoutSystem.ControlLayoutSystems)
					foreach (DockControl control in controlLayout.Controls)
						if (!named.Contains(control))
							kept.Add(control);
				unnamed[container] = kept;
			}

			// The parsed trees already hold the named windows; the old trees let go of the rest.
			List<DockContainer> placed = new List<DockContainer>();
			foreach (KeyValuePair<XmlElement, SplitLayoutSystem> entry in containers)
			{
				DockStyle dock = (DockStyle)Enum.Parse(typeof(DockStyle), entry.Key.GetAttribute("Dock"));
				DockContainer container = m_containers.Find(c => c.Dock == dock && !(c is DocumentContainer) && !placed.Contains(c));
				if (container == null)
				{
					container = new DockContainer();
					container.Dock = dock;
					container.Manager = this;
					if (DockSystemContainer != null)
						DockSystemContainer.Controls.Add(container);
					unnamed[container] = new List<DockControl>();
				}
				placed.Add(container);
				container.ContentSize = XmlConvert.ToInt32(entry.Key.GetAttribute("ContentSize"));
				container.LayoutSystem = entry.Value;
			}
			foreach (DockContainer container in m_containers.ToArray())
			{
				if (container is DocumentContainer)
					continue;
				if (!placed.Contains(container))
					container.LayoutSystem = new SplitLayoutSystem();
				List<DockControl> kept;
				if (unnamed.TryGetValue(container, out kept))
				{
					kept.RemoveAll(c => c.IsDisposed);
					if (kept.Count > 0)
					{
						container.LayoutSystem.Add(new ControlLayoutSystem(new SizeF(250F, 400F), kept.ToArray(), kept[0]));
						// Set again, so the container takes the added windows in as its children.
						container.LayoutSystem = container.LayoutSystem;
					}
				}
			}
			foreach (DockControl control in closed)
				control.CloseSilently(null);
			foreach (DockContainer container in m_containers)
			{
				container.UpdateSize();
				container.PerformLayout();
				container.Invalidate();
			}
		}

		static IEnumerable<XmlElement> ChildElements(XmlElement element)
		{
			foreach (XmlNode node in element.ChildNodes)
				if (node is XmlElement)
					yield return (XmlElement)node;
		}

		/// <summary>Reads every value of the layout once, so a bad one throws before anything moves.</summary>
		static void Validate(XmlElement element)
		{
			switch (element.Name)
			{
				case "Container":
					Enum.Parse(typeof(DockStyle), element.GetAttribute("Dock"));
					XmlConvert.ToInt32(element.GetAttribute("ContentSize"));
					break;
				case "Split":
					Enum.Parse(typeof(Orientation), element.GetAttribute("Orientation"));
					goto case "Controls";
				case "Controls":
					XmlConvert.ToSingle(element.GetAttribute("Width"));
					XmlConvert.ToSingle(element.GetAttribute("Height"));
					break;
			}
			foreach (XmlElement child in ChildElements(element))
				Validate(child);
		}

		static LayoutSystemBase ReadLayoutSystem(XmlElement element, Dictionary<string, DockControl> windows, List<DockControl> named, bool root)
		{
			SizeF workingSize = new SizeF(XmlConvert.ToSingle(element.GetAttribute("Width")), XmlConvert.ToSingle(element.GetAttribute("Height")));
			if (element.Name == "Split")
			{
				List<LayoutSystemBase> children = new List<LayoutSystemBase>();
				foreach (XmlElement child in ChildElements(element))
				{
					if (child.Name == "Split" || child.Name == "Controls")
					{
						LayoutSystemBase layoutSystem = ReadLayoutSystem(child, windows, named, false);
						if (layoutSystem != null)
							children.Add(layoutSystem);
					}
				}
				// A split left without windows goes, but for the container's root.
				if (children.Count == 0 && !root)
					return null;
				return new SplitLayoutSystem(workingSize,
					(Orientation)Enum.Parse(typeof(Orientation), element.GetAttribute("Orientation")), children.ToArray());
			}

			// A window the manager does not know (any more) is skipped; a group left empty goes.
			List<DockControl> controls = new List<DockControl>();
			foreach (XmlElement window in ChildElements(element))
			{
				DockControl control;
				if (windows.TryGetValue(window.GetAttribute("Guid"), out control) && !named.Contains(control))
				{
					controls.Add(control);
					named.Add(control);
				}
			}
			if (controls.Count == 0)
				return null;
			DockControl selected;
			windows.TryGetValue(element.GetAttribute("Selected"), out selected);
			return new ControlLayoutSystem(workingSize, controls.ToArray(), selected);
		}

		string AutoSaveLayoutPath
		{
			get { return Path.Combine(Application.LocalUserAppDataPath, "SandDockLayout." + m_ownerForm.GetType().FullName + ".xml"); }
		}

		void OwnerForm_Load(object sender, EventArgs e)
		{
			if (!AutoSaveLayout || !File.Exists(AutoSaveLayoutPath))
				return;
			try
			{
				SetLayout(File.ReadAllText(AutoSaveLayoutPath));
			}
			catch (ArgumentException)
			{
				// A saved layout that cannot be read leaves the designed one.
			}
		}

		void OwnerForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (AutoSaveLayout)
				File.WriteAllText(AutoSaveLayoutPath, GetLayout());
		}

		#endregion
	}
}
