/*
 * Backs a drawing navigation control. It keeps a most-recently-used (MRU) list of element IDs for
 * each open project, turns zoom text into zoom calls on the feature manager, centres on elements,
 * selects them in the drawing, and paints or clears a highlight overlay. The project open, close
 * and change handlers add and remove the per-project MRU lists and call the registered refresh
 * delegate. Nearly every member finds its project through CurrentProject, which returns the old
 * project for the length of HandleProjectChanged. Overlay geometry is gathered by shape type into
 * flat vertex arrays, with a separate array of vertex counts for each shape.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Domain;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Mapping.Application
{

	#region DrawingNavigationUserControlModelBase
	//*******************************************************************
	public abstract class DrawingNavigationUserControlModelBase
		: SyrofenDockingUserControlModel, IMessageHandler
	//*******************************************************************
	{
		#region Fields (6)

		/// <summary>
		/// Maps each open project object to its HmIDCollection MRU list. HandleProjectOpened adds
		/// the entry and HandleProjectClosed removes it.
		/// </summary>
		private Hashtable m_elementMRULists = new Hashtable();
		private IFeatureManager m_featureManager;
		/// <summary>
		/// Set through SetMRUListDelegate and invoked when a project opens or changes, so the view
		/// can reread ElementMRUChoices. While it is null, no refresh happens.
		/// </summary>
		private RefreshMRUListDelegate m_refreshMRUListDelegate;

		/// <summary>
		/// Non-null only while HandleProjectChanged runs. During that time it overrides what
		/// CurrentProject returns.
		/// </summary>
		private IDomainProject m_currentProject;

		/// <summary>
		/// UpdateElementMRUList inserts one ID at a time, so once the list reaches this size, each
		/// insert drops exactly one entry from the end.
		/// </summary>
		const int MRU_SIZE = 20;

		/// <summary>
		/// ZoomTo rejects parsed percentages outside this range.
		/// </summary>
		const double ZOOM_MAX = 1E12;
		const double ZOOM_MIN = 1E-12;

		/// <summary>
		/// Points are drawn fully opaque; polylines and polygons use alpha 128 of 255.
		/// </summary>
		private const byte DEFAULT_AFTER_DRAW_POINT_ALPHA = 255;
		private const byte DEFAULT_AFTER_DRAW_POLYLINE_ALPHA = 128;
		private const byte DEFAULT_AFTER_DRAW_POLYGON_ALPHA = 128;

		/// <summary>
		/// The same overlay ID is passed to UpdateAfterDraw and RemoveAfterDraw, so a remove clears
		/// what the last update drew.
		/// </summary>
		private const int AFTER_DRAW_ID = 1000;

		/// <summary>
		/// Key of the "current zoom" entry in ZoomChoices. It is also the value written over a
		/// duplicate current zoom so that entry sorts first and can be skipped.
		/// </summary>
		private const int ZoomChoicesZoomLevelsIndex = -1;

		#endregion Fields

		#region Constructors (1)

		public DrawingNavigationUserControlModelBase(
			string aname, IDomainApplicationModel applicationmodel, IFeatureManager afeatureManager)
			: base(aname, applicationmodel)
		{
			m_featureManager = afeatureManager;
		}

		#endregion Constructors

		#region Public Methods (16)

		public void SetMRUListDelegate(RefreshMRUListDelegate arefreshMRUListDelegate)
		{
			m_refreshMRUListDelegate = arefreshMRUListDelegate;
		}

		/// <summary>
		/// Zooms to an element
		/// </summary>
		public bool ZoomToElement(int aid, string azoomText)
		{
			string stringZoom = String.Empty;
			// When the text is the localized "current zoom" label, the zoom value from
			// GetCurrentZoom is passed unchanged and only the centre moves.
			if (azoomText == TextManager.Current["hma.CurrentZoom"])
			{
				double doubleZoom = FeatureManager.GetCurrentZoom();
				FeatureManager.CenterOn(CurrentProject, CurrentDomainDataSet.DomainElementTypeID(aid), aid, doubleZoom);
			}
			else
			{
				// Trailing percent-symbol characters are trimmed, so "150%" becomes "150", which
				// parses in the current culture to a factor of 1.5.
				stringZoom = azoomText.TrimEnd(TextManager.Current["hma.DrawingNavigationUserControlPercentageSymbolToTrimFromEndOfZoomText"].ToCharArray());
				try
				{
					FeatureManager.CenterOn(CurrentProject, CurrentDomainDataSet.DomainElementTypeID(aid), aid, double.Parse(stringZoom, CultureInfo.CurrentCulture) / 100);
				}
				catch
				{
					// The catch covers both the parse and CenterOn, so any failure in either one
					// returns false.
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Tries to set the text zoom percentage to the current graphical pane
		/// </summary>
		public void ZoomTo(string azoomText)
		{
			string stringZoom;
			double doubleZoom;

			//Trim the percentage sign off the zoom string before parsing doubles (if any).
			stringZoom = azoomText.TrimEnd(TextManager.Current["hma.DrawingNavigationUserControlPercentageSymbolToTrimFromEndOfZoomText"].ToCharArray());
			// TryParse returns false on bad text instead of throwing, so invalid input simply
			// leaves the zoom unchanged.
			bool boolValidUserDouble = double.TryParse(stringZoom, NumberStyles.Float, CultureInfo.CurrentCulture, out doubleZoom);

			//If this isn't a valid number, and more importantly, a valid number screen elements style number, leave.
			if (boolValidUserDouble && doubleZoom <= ZOOM_MAX && doubleZoom >= ZOOM_MIN && doubleZoom > 0)
			{
				// Example: "200%" passes the checks and calls ZoomTo(2.0). "0" and negative
				// numbers are rejected by the checks above.
				FeatureManager.ZoomTo(doubleZoom / 100d);
			}
		}

		/// <summary>
		/// Moves aid to the front of the current project's MRU list. Nothing happens when there is
		/// no list, i.e. no project, a closed project, a project other than the manager's current
		/// one, or a project that was never registered.
		/// </summary>
		public void UpdateElementMRUList(int aid)
		{
			HmIDCollection elementMRUList = CurrentElementMRUList;
			if (elementMRUList == null)
				return;

			//if the item is the first entry and hasn't changed, return
			if (elementMRUList != null && elementMRUList.Count > 0 && elementMRUList[0] == aid)
			{
				return;
			}

			//if it is in the list but not the first entry, remove the entry and reinsert it at the beginning.
			if (elementMRUList.Contains(aid))
			{
				// Removing the ID before inserting it keeps every ID in the list unique.
				elementMRUList.Remove(aid);
			}

			//insert the element into the front of the MRU list.
			elementMRUList.Insert(0, aid);

			//trim the end of the MRU list to enforce its size limit.
			if (elementMRUList.Count > MRU_SIZE)
			{
				elementMRUList.RemoveAt(elementMRUList.Count - 1);
			}
		}

		/// <summary>
		/// Groups the IDs by element type, because each SelectionSetItem carries one type ID and
		/// its element IDs. Example: ids {5,7,9}, with 5 and 9 of type A and 7 of type B, produce
		/// two items: A:{5,9} and B:{7}.
		/// </summary>
		public void SelectElementsInDrawing(HmIDCollection ids)
		{
			if (CurrentProject == null)
				return;

			IDictionary dictionary = new Hashtable();

			IDomainDataSet domainDataSet = CurrentDomainDataSet;

			// Create the map of ElementTypeIDs to ElementIDs.
			for (int i = 0; i < ids.Count; i++)
			{
				int elementID = ids[i];
				int elementTypeID = domainDataSet.DomainElementTypeID(elementID);

				if (!dictionary.Contains(elementTypeID))
				{
					dictionary.Add(elementTypeID, new HmIDCollection());
				}

				HmIDCollection typeIDs = (HmIDCollection)dictionary[elementTypeID];
				typeIDs.Add(elementID);
			}

			// Create the select set item collection.
			SelectionSetItemCollection selectSet = new SelectionSetItemCollection();

			IDictionaryEnumerator enumerator = dictionary.GetEnumerator();
			while (enumerator.MoveNext())
			{				
				selectSet.Add(
					new SelectionSetItem((int)enumerator.Key, (HmIDCollection)enumerator.Value));
			}


			// The drawing selection is made first, then the same set is published on the selection
			// channel so other listeners follow it.
			FeatureManager.SelectElements(CurrentProject, selectSet, true);

			this.DomainApplicationModel.DomainSelectionEventChannel.NotifySelectionChanged(selectSet);
		}

		/// <summary>
		/// Builds the highlight overlay. Colours are assigned one per point and one per polyline or
		/// polygon, matching the lengths arrays. All of them start from the user's after-draw
		/// default colour and differ only in alpha.
		/// </summary>
		public void UpdateAfterDrawElementsInDrawing(HmIDCollection ids)
		{
			GeometryPoint[] pointGeometry;
			GeometryPoint[] polylineGeometry;
			int[] polylineLengths;
			GeometryPoint[] polygonGeometry;
			int[] polygonLengths;

			GetGeometryForIDs(ids, out pointGeometry, out polylineGeometry, out polylineLengths, out polygonGeometry, out polygonLengths);

			DrawingColor pointAfterDrawColor = GraphicalGlobalUserOptions.AfterDrawDefaultColor;
			pointAfterDrawColor.Alpha = DEFAULT_AFTER_DRAW_POINT_ALPHA;

			DrawingColor[] pointColor = new DrawingColor[pointGeometry.Length];
			for (int i = 0; i < pointColor.Length; i++)
			{
				pointColor[i] = pointAfterDrawColor;
			}

			// Polylines and polygons reuse the point colour and change only its alpha.
			DrawingColor polylineAfterDrawColor = pointAfterDrawColor;
			polylineAfterDrawColor.Alpha = DEFAULT_AFTER_DRAW_POLYLINE_ALPHA;

			DrawingColor[] polylineColor = new DrawingColor[polylineLengths.Length];
			for (int i = 0; i < polylineColor.Length; i++)
			{
				polylineColor[i] = polylineAfterDrawColor;
			}

			DrawingColor polygonAfterDrawColor = polylineAfterDrawColor;
			polygonAfterDrawColor.Alpha = DEFAULT_AFTER_DRAW_POLYGON_ALPHA;

			DrawingColor[] polygonColor = new DrawingColor[polygonLengths.Length];
			for (int i = 0; i < polygonColor.Length; i++)
			{
				polygonColor[i] = polygonAfterDrawColor;
			}

			// The overlay is sent only when a project is present. It is replaced under
			// AFTER_DRAW_ID.
			if (CurrentProject != null)
			{
				FeatureManager.UpdateAfterDraw(
					CurrentProject, AFTER_DRAW_ID, pointGeometry, pointColor, polylineGeometry, polylineLengths, polylineColor, polygonGeometry, polygonLengths, polygonColor);
			}


		}

		public void RemoveAfterDrawElementsInDrawing()
		{


			if (CurrentProject != null)
			{
				FeatureManager.RemoveAfterDraw(CurrentProject, AFTER_DRAW_ID);
			}
		}

		public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
		{
			return null;
		}
  
		/// <summary>
		/// Expects e to be a ChangedProjectEventArgs, since the cast throws otherwise. The old
		/// project is exposed through CurrentProject while the refresh delegate runs, then the
		/// field is cleared so CurrentProject follows the project manager again.
		/// </summary>
		public override void HandleProjectChanged(ProjectEventArgs e)
		{
			if (RefreshMRUListDelegate != null)
			{
				m_currentProject = (IDomainProject)((ChangedProjectEventArgs)e).OldProject;
				RefreshMRUListDelegate.Invoke();
				m_currentProject = null;
			}
		}
                
		public override void HandleProjectClosed(ProjectEventArgs e)
		{
			// Hashtable.Remove does nothing when the project has no entry.
			this.ElementMRULists.Remove(e.Project);
		}

		public override void HandleProjectOpened(ProjectEventArgs e)
		{
			// Hashtable.Add throws if this project already has an MRU entry, so each open must be
			// paired with a close.
			this.ElementMRULists.Add(e.Project, new HmIDCollection());
			if (RefreshMRUListDelegate != null)
			{
				RefreshMRUListDelegate.Invoke();
			}
		}

		#endregion Public Methods

		#region Public Properties (3)
    
		public DomainSelectionEventChannel DomainSelectionEventChannel
		{
			get
			{
				return this.DomainApplicationModel.DomainSelectionEventChannel;
			}
		}

		public DomainElementEventChannel DomainElementEventChannel
		{
			get
			{
				return this.DomainApplicationModel.DomainElementEventChannel;
			}
		}

		/// <summary>
		/// Builds (label, id) display entries in MRU order. It skips IDs that are not positive or
		/// no longer exist in the dataset, and returns null when there is no current MRU list.
		/// </summary>
		public IList ElementMRUChoices
		{
			get
			{
				HmIDCollection elementMRUList = CurrentElementMRUList;
				if (elementMRUList == null)
					return null;

				int[] sourceIDs = new int[elementMRUList.Count];
				// The IDs are copied into an array before the label lookups, and the loop reads
				// only that copy.
				elementMRUList.CopyTo(sourceIDs);

				if (CurrentProject != CurrentProject.ProjectManager.CurrentProject)
					return null;

				// Find the Label field.
				IField labelField =
					CurrentDomainDataSet.FieldManager.ModelingElementField(
						"Label", ModelingElementType.DomainElement, 0);

				ArrayList labels = new ArrayList();

				for (int i = 0; i < sourceIDs.Length; i++)
				{
					if (sourceIDs[i] > 0 && CurrentDomainDataSet.Exists(sourceIDs[i]))
					{
						string labelValue = string.Empty;

						object label = labelField.GetValue(sourceIDs[i]);
						if (label != null)
						{
							labelValue = label.ToString();
						}

						// A blank label falls back to the ID text in the invariant culture, e.g.
						// element 42 with an empty label is shown as "42".
						if (StringLibrary.IsBlank(labelValue))
						{
							labels.Add(
								new DictionaryEntryEx(
									sourceIDs[i].ToString(CultureInfo.InvariantCulture), sourceIDs[i], DictionaryEntryExStringType.Key));
						}
						else
						{
							labels.Add(
								new DictionaryEntryEx(
									labelValue, sourceIDs[i]));
						}
					}
				}

				return labels;
			}
		}

		/// <summary>
		/// Offers the preset factors 0.25 to 4.0, with the current zoom placed in slot 0 before
		/// sorting. sourceIDs record each entry's original slot so a choice can be traced back.
		/// </summary>
		public IList ZoomChoices
		{
			get
			{
				double[] zoomLevels = 
				{
					0, 
					0.25, 
					0.50, 
					0.75,
					1.00,
					1.25,
					1.50,
					2.00,
					4.00
				};

				// Add in the current zoom level as the first choice.  Remove redundancy in last step.
				double currentZoom = 1.0;
				try
				{
					// GetCurrentZoom is divided by 100 to get a factor. If the call throws, the
					// factor stays at 1.0.
					currentZoom = FeatureManager.GetCurrentZoom() / 100.0;
				}
				catch
				{
				}

				zoomLevels[0] = currentZoom;

				int[] sourceIDs = 
				{
					0, 
					1, 
					2, 
					3,
					4,
					5,
					6,
					7,
					8
				};

				bool redundantZoom = false;
				// If the current zoom equals a preset to 5 digits, slot 0 is set to -1 so it sorts
				// first and is skipped. Example: a current zoom of 150 gives 1.5, which matches
				// 1.50, so only the eight presets are listed. A current zoom of 130 gives 1.3,
				// which stays and sorts between 1.25 and 1.50.
				for (int i = 1; i <= zoomLevels.GetUpperBound(0); i++)
				{
					if (MathLibrary.EqualsWithinPrecision(zoomLevels[0], zoomLevels[i], 5))
					{
						zoomLevels[0] = ZoomChoicesZoomLevelsIndex;
						redundantZoom = true;
						break;
					}
				}
				// Array.Sort(keys, items) reorders sourceIDs in step with zoomLevels.
				Array.Sort(zoomLevels, sourceIDs);

				int firstIndex = 0;
				if (redundantZoom == true)
				{
					firstIndex = 1;
				}

				ArrayList zoomPercentages =
					new ArrayList(zoomLevels.GetUpperBound(0) + 1);

				// The localized "current zoom" entry, keyed -1, is always the first choice.
				zoomPercentages.Add(new DictionaryEntryEx(
										ZoomChoicesZoomLevelsIndex, TextManager.Current["hma.CurrentZoom"]));

				for (int i = firstIndex; i <= zoomLevels.GetUpperBound(0); i++)
				{
					// Each factor is formatted with the localized format string in the current
					// culture.
					string stringEntry = 
						zoomLevels[i].ToString(TextManager.Current["hma.DrawingNavigationUserControlZoomChoicesZoomLevelsDisplayString"], CultureInfo.CurrentCulture);

					zoomPercentages.Add(new DictionaryEntryEx(sourceIDs[i], stringEntry));
				}

				return zoomPercentages;
			}
		}


		#endregion Public Properties

		#region Private Properties (5)

		public IDomainDataSet CurrentDomainDataSet
		{
			get
			{
				if (null == CurrentProject)
				{
					return null;
				}

				return this.CurrentProject.DomainDataSet;
			}
		}

		protected IFeatureManager FeatureManager
		{
			get
			{
				return m_featureManager;
			}
		}

		private Hashtable ElementMRULists
		{
			get
			{
				return m_elementMRULists;
			}
		}

		/// <summary>
		/// The field set during HandleProjectChanged wins; otherwise this is the project manager's
		/// current project.
		/// </summary>
		public IDomainProject CurrentProject
		{
			get
			{
				if (m_currentProject == null)
				{
					return (IDomainProject)this.DomainApplicationModel.ProjectManager.CurrentProject;
				}
				else
				{
					return m_currentProject;
				}
			}
		}

		private HmIDCollection CurrentElementMRUList
		{
			get
			{
				// Null when there is no project, the project is closed, it is not the manager's
				// current project, or it has no registered list.
				if(CurrentProject == null || !CurrentProject.IsOpen)
					return null;

				if (CurrentProject != CurrentProject.ProjectManager.CurrentProject)
					return null;

				return
					this.ElementMRULists.Contains(
														  CurrentProject) ? 
														  (HmIDCollection)this.ElementMRULists[
																								  CurrentProject] : null;
			}
		}

		private RefreshMRUListDelegate RefreshMRUListDelegate
		{
			get
			{
				return m_refreshMRUListDelegate;
			}
		}

		private IGraphicalGlobalUserOptions GraphicalGlobalUserOptions
		{
			get
			{
				return (IGraphicalGlobalUserOptions)this.DomainApplicationModel.UserOptions;
			}
		}

		#endregion Private Properties

		#region Private Methods (1)

		/// <summary>
		/// Gets geometry for a list of modeling element IDs.
		/// </summary>
		private void GetGeometryForIDs( HmIDCollection ids, 
										out GeometryPoint[] pointGeometry, 
										out GeometryPoint[] polylineGeometry, out int[] polylineLengths, 
										out GeometryPoint[] polygonGeometry, out int[] polygonLengths)
		{
			// Null or empty input yields empty arrays, so the caller can size its colour arrays
			// without null checks.
			if ( ids == null || ids.Count == 0 )
			{
				pointGeometry = new GeometryPoint[0];
				polylineGeometry = new GeometryPoint[0];
				polylineLengths = new int[0];
				polygonGeometry = new GeometryPoint[0];
				polygonLengths = new int[0];
				return;
			}

			// Make a progress indicator if there are > 5000 elements.
			ProgressIndicatorForm progressForm = null;
			// Inputs of more than 5000 IDs show a progress form that cannot be cancelled.
			if ( ids.Count > 5000 )
			{
				progressForm = new ProgressIndicatorForm(true);
				progressForm.CanCancel = false;
				progressForm.AddTask(TextManager.Current["hma.AfterDrawProgressTask"]);
			}
			GeometryPointCollection pointVertices = new GeometryPointCollection();
			GeometryPointCollection polylineVertices = new GeometryPointCollection();
			Int32Collection polylineCounts = new Int32Collection();
			GeometryPointCollection polygonVertices = new GeometryPointCollection();
			Int32Collection polygonCounts = new Int32Collection();

			//2d domain element type IDs keyed on element ID.
			IHmIDToObjectDictionary domainElementTypeIDsDict = CurrentDomainDataSet.DomainElementTypeIDs();

			//dictionary of HMIGeometry field instances keyed on element type IDs.
			IHmIDToObjectDictionary fieldDict = new HmIDToObjectHashtable();

			//Remember the domain element shape types so we can avoid repeatedly casting the shape type object.
			IHmIDToObjectDictionary shapeTypeDict = new HmIDToObjectHashtable();

			// Update the progress indicator
			if ( progressForm != null )
			{
				progressForm.Show();
				progressForm.IncrementTask();
				progressForm.BeginTask(ids.Count);
			}

			//Iterate over the input element ID collection.
			for (int i = 0; i < ids.Count; i++)
			{
				int elementId = ids[i];

				//Skip anything that doesn't belong to the current domain, including %NULL and New Elements.
				if (domainElementTypeIDsDict.Contains(elementId))
				{
					int elementTypeId = (int)domainElementTypeIDsDict[elementId];

					//Get the geometry field for this element type, or cache it if we don't already have it.
					IField geometryField = fieldDict[elementTypeId] as IField;
					// The geometry field and shape type are cached per element type, so the field
					// manager is queried once per type rather than once per element.
					if (geometryField == null)
					{
						geometryField = CurrentDomainDataSet.FieldManager.DomainElementField("HMIGeometry", elementTypeId);
						fieldDict[elementTypeId] = geometryField;
					}

					if (!shapeTypeDict.Contains(elementTypeId))
					{
						shapeTypeDict[elementTypeId] = CurrentDomainDataSet.DomainDataSetType().DomainElementType(elementTypeId).DomainElementShapeType();
					}

					DomainElementShapeType shapeType = (DomainElementShapeType)shapeTypeDict[elementTypeId];

					switch (shapeType)
					{
						case DomainElementShapeType.Point:
						case DomainElementShapeType.Point3D:
						case DomainElementShapeType.TextPoint:
							// Points add one vertex each. A polyline appends all its vertices plus
							// one count, e.g. polylines of 3 and 4 points give 7 vertices and
							// lengths {3,4}. A polygon contributes only its first ring, [0].
							pointVertices.Add((GeometryPoint)geometryField.GetValue(elementId));
							break;
						case DomainElementShapeType.Polyline:
							GeometryPoint[] polylineGeometryPoints =
								(GeometryPoint[])geometryField.GetValue(elementId);
							polylineVertices.AddRange(polylineGeometryPoints);
							polylineCounts.Add(polylineGeometryPoints.Length);
							break;
						case DomainElementShapeType.Polygon:
							GeometryPoint[][] polygonGeometryPoints = (GeometryPoint[][]) geometryField.GetValue(elementId);
							polygonVertices.AddRange(polygonGeometryPoints[0]);
							polygonCounts.Add(polygonGeometryPoints[0].Length);
							// Shape types not listed contribute no geometry.
							break;
					}
					// Update the progress indicator
					if ( progressForm != null )
					{
						progressForm.IncrementStep();
					}
				}
			}
			if ( progressForm != null )
			{
				// The progress form is closed and disposed once the loop ends.
				progressForm.EndTask();
				progressForm.Close();
				progressForm.Dispose();
				progressForm = null;
			}
			pointGeometry = pointVertices.ToArray();
			polylineGeometry = polylineVertices.ToArray();
			polylineLengths = polylineCounts.ToArray();
			polygonGeometry = polygonVertices.ToArray();
			polygonLengths = polygonCounts.ToArray();
		}


		#endregion Private Methods

		#region IMessageHandler Members

		/// <summary>
		/// Shows a warning box owned by the application's window, with the application label as its
		/// caption.
		/// </summary>
		public void ShowWarning(string astringMessage)
		{
			MessageBoxLibrary.ShowWarning((IWin32Window)this.DomainApplicationModel.UserInterface.OwnerWindow, astringMessage, this.ApplicationDescription.Label);
		}

		#endregion
	}
	
	#endregion DrawingNavigationUserControlModelBase
}
