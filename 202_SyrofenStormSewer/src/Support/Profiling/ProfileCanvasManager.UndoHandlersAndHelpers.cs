/*
 * Applies do, undo and redo actions for profile canvas edits, and supplies the helpers those
 * actions and the rest of the manager use for axis labels, drawing scales, end-point pairing,
 * vertical extents and default annotation settings. Each handler receives a snapshot holding old
 * and new values and pushes one side of it onto canvas objects, layers and live option objects.
 * The options handlers also record the values last applied in the Last... properties, and
 * LastHorizontalAxisDirectionType is read and written so that the drawing is flipped only when its
 * orientation really changes. Undo and redo handlers for options copy the snapshot back into the
 * live options objects, while the matching do handlers leave those objects as they are.
 */
namespace Syrofen.StormSewer.Support.Profiling
{
  #region using

  using System;
  using System.Windows.Forms;
  using Syrofen.CanvasLibrary.Framework;
  using Syrofen.CanvasLibrary.Framework.Windows.Forms;
  using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;
  using Syrofen.Domain.StormSewer;
  using Syrofen.Framework.Application;
  using Syrofen.Framework.Manager;
  using Syrofen.Framework.Windows.Forms;
  using Syrofen.Framework.Windows.Forms.Application;
  using Syrofen.Mapping.Support;
  using Syrofen.StormSewer.Application;
  using Syrofen.Support.Library;
  using Syrofen.Support.Support;
  using Syrofen.Support.Units;

  #endregion

  public partial class ProfileCanvasManager : IProfileCanvasManager, ICanvasPrimitiveManager, ICanvasLinePrimitiveManager,
    ICanvasBorderPrimitiveManager, ICanvasTextPrimitiveManager, ICanvasAnnotationManager, IQueryCanvasContextMenuInfo,
    ICanvasDXFExportInfo, IGridAttributes, IDisposable
  {
    #region Handlers

    /// <summary>
    /// Restores the Old side of a link annotation edit. The first entry alone decides the link
    /// element, the alignment branch and the leader-line handling, and that branch's settings are
    /// then applied to every entry.
    /// </summary>
    private void LinkAnnotationProperties_UndoActionHandler(LinkAnnotationPropertiesData[] annotationPropertiesData)
    {
      // With an empty array the ID stays 0, but every later use of it is guarded by a length
      // check, so 0 is never passed on.
      int linkID = annotationPropertiesData.Length > 0
        ? GetElementIDForCanvasObjectID(annotationPropertiesData[0].TextCanvasObject.ID)
        : 0;

      // An empty array takes the non-aligned branch, whose loop and leader-line block both do
      // nothing.
      bool annotationAligned = annotationPropertiesData.Length > 0 ? annotationPropertiesData[0].OldAlignTextToPipe : false;

      if (annotationAligned)
      {
        for (int index = 0; index < annotationPropertiesData.Length; ++index)
        {
          LinkAnnotationPropertiesData data = annotationPropertiesData[index];
          ITextCanvasObject textCanvasObject = data.TextCanvasObject;
          // Alignment is switched on before the polyline identifier is set, so the text is bound
          // to the pipe it followed before the edit.
          textCanvasObject.UpdateAlignTextWithPolyline(true);
          textCanvasObject.UpdatePolylineCanvasObjectIdentifier(data.OldPolylineCanvasObjectIdentifier);
          textCanvasObject.UpdateJustification(data.OldHorizontalJustification, data.OldVerticalJustification);
          textCanvasObject.UpdateRotation(data.OldRotation);
        }
        
        // Text aligned with a pipe carries no leader line, so any leader line the edit gave this
        // element is removed.
        if (annotationPropertiesData.Length > 0 && DoesLeaderLineExistForElement(linkID))
        {
          RemoveLeaderLineForElement(linkID);
        }
      }
      else
      {
        // The polyline identifier is left untouched here; with alignment off it is not used for
        // placement.
        for (int index = 0; index < annotationPropertiesData.Length; ++index)
        {
          LinkAnnotationPropertiesData data = annotationPropertiesData[index];
          ITextCanvasObject textCanvasObject = data.TextCanvasObject;
          textCanvasObject.UpdateAlignTextWithPolyline(false);
          textCanvasObject.UpdateJustification(data.OldHorizontalJustification, data.OldVerticalJustification);
          textCanvasObject.UpdateRotation(data.OldRotation);
        }
        
        if (annotationPropertiesData.Length > 0)
        {
          LinkAnnotationPropertiesData firstData = annotationPropertiesData[0];
          if (firstData.OldLeaderLine != null)
          {
            // This is a reference comparison: when the edit kept the same leader-line object, only
            // its arrow flag needs restoring; when it replaced the object, the old one is put back
            // on the element.
            if (firstData.OldLeaderLine != firstData.NewLeaderLine)
            {
              RestoreLeaderLineForElement(linkID, firstData.OldLeaderLine);
            }

            // Runs in both cases, because the arrow flag may have changed even when the
            // leader-line object did not.
            firstData.OldLeaderLine.UpdateShowArrow(firstData.OldShowLeaderArrow);
          }
          else if (firstData.NewLeaderLine != null)
          {
            RemoveLeaderLineForElement(linkID);
          }
        }
      }
    }

    /// <summary>
    /// Mirror of the undo handler that applies the New side instead. The first entry's
    /// NewAlignTextToPipe chooses the branch, and its leader lines decide whether a line is
    /// restored, updated or removed.
    /// </summary>
    private void LinkAnnotationProperties_RedoActionHandler(LinkAnnotationPropertiesData[] annotationPropertiesData)
    {
      int linkID = annotationPropertiesData.Length > 0
        ? GetElementIDForCanvasObjectID(annotationPropertiesData[0].TextCanvasObject.ID)
        : 0;

      bool annotationAligned = annotationPropertiesData.Length > 0 ? annotationPropertiesData[0].NewAlignTextToPipe : false;


      if (annotationAligned)
      {
        for (int index = 0; index < annotationPropertiesData.Length; ++index)
        {
          LinkAnnotationPropertiesData data = annotationPropertiesData[index];
          ITextCanvasObject textCanvasObject = data.TextCanvasObject;
          textCanvasObject.UpdateAlignTextWithPolyline(true);
          textCanvasObject.UpdatePolylineCanvasObjectIdentifier(data.NewPolylineCanvasObjectIdentifier);
          textCanvasObject.UpdateJustification(data.NewHorizontalJustification, data.NewVerticalJustification);
          textCanvasObject.UpdateRotation(data.NewRotation);
        }
        
        // As in undo, aligned text keeps no leader line, so an existing one is removed.
        if (annotationPropertiesData.Length > 0 && DoesLeaderLineExistForElement(linkID))
        {
          RemoveLeaderLineForElement(linkID);
        }
      }
      else
      {
        for (int dataIndex = 0; dataIndex < annotationPropertiesData.Length; ++dataIndex)
        {
          LinkAnnotationPropertiesData data = annotationPropertiesData[dataIndex];

          ITextCanvasObject textCanvasObject = data.TextCanvasObject;
          textCanvasObject.UpdateAlignTextWithPolyline(false);
          textCanvasObject.UpdateJustification(data.NewHorizontalJustification, data.NewVerticalJustification);
          textCanvasObject.UpdateRotation(data.NewRotation);
        }

        if (annotationPropertiesData.Length > 0)
        {
          LinkAnnotationPropertiesData firstData = annotationPropertiesData[0];
          // The roles are swapped from undo: the new leader line is restored when it differs from
          // the old one, and only its arrow flag is set when they are the same object.
          if (firstData.NewLeaderLine != null)
          {
            if (firstData.NewLeaderLine != firstData.OldLeaderLine)
            {
              RestoreLeaderLineForElement(linkID, firstData.NewLeaderLine);
            }

            firstData.NewLeaderLine.UpdateShowArrow(firstData.NewShowLeaderArrow);
          }
          else if (firstData.OldLeaderLine != null)
          {
            RemoveLeaderLineForElement(linkID);
          }
        }
      }
    }

    /// <summary>
    /// Applies the New text, justification and rotation to each text primitive. The redo handler
    /// below does exactly the same, and undo uses the Old values. Entries are independent, and an
    /// empty array changes nothing.
    /// </summary>
    private void TextPrimitiveProperties_DoActionHandler(TextPrimitivePropertiesData[] textPrimitivePropertiesData)
    {
      for (int index = 0; index < textPrimitivePropertiesData.Length; ++index)
      {
        TextPrimitivePropertiesData data = textPrimitivePropertiesData[index];

        ITextCanvasObject textCanvasObject = data.TextCanvasObject;
        textCanvasObject.UpdateText(data.NewText);
        textCanvasObject.UpdateJustification(data.NewHorizontalJustification, data.NewVerticalJustification);
        textCanvasObject.UpdateRotation(data.NewRotation);
      }
    }

    /// <summary>
    /// Puts back the Old text, justification and rotation on each entry's text object.
    /// </summary>
    private void TextPrimitiveProperties_UndoActionHandler(TextPrimitivePropertiesData[] textPrimitivePropertiesData)
    {
      for (int index = 0; index < textPrimitivePropertiesData.Length; ++index)
      {
        TextPrimitivePropertiesData data = textPrimitivePropertiesData[index];

        ITextCanvasObject textCanvasObject = data.TextCanvasObject;
        textCanvasObject.UpdateText(data.OldText);
        textCanvasObject.UpdateJustification(data.OldHorizontalJustification, data.OldVerticalJustification);
        textCanvasObject.UpdateRotation(data.OldRotation);
      }
    }

    private void TextPrimitiveProperties_RedoActionHandler(TextPrimitivePropertiesData[] textPrimitivePropertiesData)
    {
      for (int index = 0; index < textPrimitivePropertiesData.Length; ++index)
      {
        TextPrimitivePropertiesData data = textPrimitivePropertiesData[index];

        ITextCanvasObject textCanvasObject = data.TextCanvasObject;
        textCanvasObject.UpdateText(data.NewText);
        textCanvasObject.UpdateJustification(data.NewHorizontalJustification, data.NewVerticalJustification);
        textCanvasObject.UpdateRotation(data.NewRotation);
      }
    }

    /// <summary>
    /// Applies new canvas options in a fixed order. Scales and text size go to the canvas first,
    /// then the drawing is flipped if the axis direction changed, and only then are the grid,
    /// annotation table and layer options rebuilt from the new options. Unlike undo and redo, it
    /// does not copy into CanvasOptions.
    /// </summary>
    private void UpdateCanvasOptions_DoActionHandler(OldAndNewPair<ICanvasOptions> data)
    {
      double horizontalScale;
      double verticalScale;
      double baseTextHeightInInches;
      // Scales depend on both the options and the unit system of DrawingScaleNumericFormatter, as
      // worked out in GetDrawingScales.
      GetDrawingScales(data.NewObject, out horizontalScale, out verticalScale, out baseTextHeightInInches);

      Canvas.SetScales(horizontalScale, verticalScale);
      Canvas.SetTextHeightMultiplier(data.NewObject.DrawingOptions.TextHeightMultiplier);

      // When no drawing control or driver is attached, the canvas still gets the scales and only
      // the base text height is skipped.
      if (CanvasDrawingControl != null && CanvasDrawingControl.CanvasDriver != null)
      {
         CanvasDrawingControl.CanvasDriver.SetBaseTextHeight(baseTextHeightInInches);
      }

      // LastHorizontalAxisDirectionType holds the orientation the data is currently drawn in.
      // Flipping only on a mismatch and then recording the new value keeps repeated undo and redo
      // from flipping twice. For example, if the data is drawn left-to-right and the new options
      // say right-to-left, the data is flipped once; applying the same options again finds a match
      // and leaves it alone.
      if (data.NewObject.AxisOptions.HorizontalAxisOptions.DirectionType != (int) LastHorizontalAxisDirectionType)
      {
        FlipCanvasDataForRightToLeft(FlipDataType.All);
        LastHorizontalAxisDirectionType =
          (HorizontalAxisDirectionType) data.NewObject.AxisOptions.HorizontalAxisOptions.DirectionType;
      }

      // These run after the scale and flip steps, so they rebuild against the canvas in its final
      // state.
      UpdateGridLayer(data.NewObject);
      UpdateAnnotationTableLayer(data.NewObject);
      UpdateLayerOptions(data.NewObject);

      LastCanvasOptionsUpdatedOn = data.NewObject;
    }

    /// <summary>
    /// Same sequence as the do handler, driven by OldObject, except for the annotation table. It
    /// ends by copying the old values into the live CanvasOptions.
    /// </summary>
    private void UpdateCanvasOptions_UndoActionHandler(OldAndNewPair<ICanvasOptions> data)
    {
      double horizontalScale;
      double verticalScale;
      double baseTextHeightInInches;
      GetDrawingScales(data.OldObject, out horizontalScale, out verticalScale, out baseTextHeightInInches);

      Canvas.SetScales(horizontalScale, verticalScale);
      Canvas.SetTextHeightMultiplier(data.OldObject.DrawingOptions.TextHeightMultiplier);

      if (CanvasDrawingControl != null && CanvasDrawingControl.CanvasDriver != null)
      {
        CanvasDrawingControl.CanvasDriver.SetBaseTextHeight(baseTextHeightInInches);
      }

      if (data.OldObject.AxisOptions.HorizontalAxisOptions.DirectionType != (int) LastHorizontalAxisDirectionType)
      {
        FlipCanvasDataForRightToLeft(FlipDataType.All);
        LastHorizontalAxisDirectionType =
          (HorizontalAxisDirectionType) data.OldObject.AxisOptions.HorizontalAxisOptions.DirectionType;
      }

      UpdateGridLayer(data.OldObject);
      UpdateAnnotationTableLayer(data.NewObject); // Use the new object because it is part of the ground profile options.
      UpdateLayerOptions(data.OldObject);

      LastCanvasOptionsUpdatedOn = data.OldObject;
      // The copy comes after the layer rebuilds, which took OldObject directly and do not depend
      // on CanvasOptions already holding it.
      CanvasOptions.CopyFrom(data.OldObject);
    }

    /// <summary>
    /// Same as the do handler, plus a final copy of NewObject into the live CanvasOptions so that
    /// later reads of CanvasOptions see the redone values.
    /// </summary>
    private void UpdateCanvasOptions_RedoActionHandler(OldAndNewPair<ICanvasOptions> data)
    {
      double horizontalScale;
      double verticalScale;
      double baseTextHeightInInches;
      GetDrawingScales(data.NewObject, out horizontalScale, out verticalScale, out baseTextHeightInInches);

      Canvas.SetScales(horizontalScale, verticalScale);
      Canvas.SetTextHeightMultiplier(data.NewObject.DrawingOptions.TextHeightMultiplier);

      if (CanvasDrawingControl != null && CanvasDrawingControl.CanvasDriver != null)
      {
        CanvasDrawingControl.CanvasDriver.SetBaseTextHeight(baseTextHeightInInches);
      }

      if (data.NewObject.AxisOptions.HorizontalAxisOptions.DirectionType != (int) LastHorizontalAxisDirectionType)
      {
        FlipCanvasDataForRightToLeft(FlipDataType.All);
        LastHorizontalAxisDirectionType =
          (HorizontalAxisDirectionType) data.NewObject.AxisOptions.HorizontalAxisOptions.DirectionType;
      }

      UpdateGridLayer(data.NewObject);
      UpdateAnnotationTableLayer(data.NewObject);
      UpdateLayerOptions(data.NewObject);

      LastCanvasOptionsUpdatedOn = data.NewObject;
      CanvasOptions.CopyFrom(data.NewObject);
    }

    /// <summary>
    /// Rebuilds the ground elevation layer from the new helper, using the current ProfileBuilder
    /// and CanvasOptions, then refreshes the grid. It does not copy into GroundProfileOptions.
    /// </summary>
    private void UpdateGroundProfileOptions_DoActionHandler(OldAndNewPair<GroundProfileHelper> data)
    {
      UpdateGroundElevationLayer(data.NewObject, ProfileBuilder, CanvasOptions);
      UpdateGridLayer(CanvasOptions); // Axis labels may need to change.
      LastGroundProfileHelperUpdatedOn = data.NewObject;
    }

    /// <summary>
    /// Rebuilds from the old helper and records it, then copies it back into the live
    /// GroundProfileOptions after the layers have been rebuilt.
    /// </summary>
    private void UpdateGroundProfileOptions_UndoActionHandler(OldAndNewPair<GroundProfileHelper> data)
    {
      UpdateGroundElevationLayer(data.OldObject, ProfileBuilder, CanvasOptions);
      UpdateGridLayer(CanvasOptions); // Axis labels may need to change.
      LastGroundProfileHelperUpdatedOn = data.OldObject;
      GroundProfileOptions.CopyFrom(data.OldObject);
    }

    /// <summary>
    /// Same as undo, but with NewObject written into the layers, the last-updated record and
    /// GroundProfileOptions.
    /// </summary>
    private void UpdateGroundProfileOptions_RedoActionHandler(OldAndNewPair<GroundProfileHelper> data)
    {
      UpdateGroundElevationLayer(data.NewObject, ProfileBuilder, CanvasOptions);
      UpdateGridLayer(CanvasOptions); // Axis labels may need to change.
      LastGroundProfileHelperUpdatedOn = data.NewObject;
      GroundProfileOptions.CopyFrom(data.NewObject);
    }

    /// <summary>
    /// Do does not assign IsAnnotationTableVisible; the layer is rebuilt from whatever visibility
    /// value the options already hold. After the new value is recorded, listeners are notified.
    /// </summary>
    private void UpdateOnAnnotationTableToggleOption_DoActionHandler(OldAndNewPair<bool> data)
    {
      UpdateAnnotationTableLayer(CanvasOptions);
      LastAnnotationTableToggleUpdateOn = data.NewObject;
      OnAnnotationTableToggleOptionUpdated();
    }

    private void UpdateOnAnnotationTableToggleOption_UndoActionHandler(OldAndNewPair<bool> data)
    {
      // The flag is written before the rebuild so that the layer reflects the restored visibility.
      AnnotationTableOptions.IsAnnotationTableVisible = data.OldObject;
      UpdateAnnotationTableLayer(CanvasOptions);
      LastAnnotationTableToggleUpdateOn = data.OldObject;
      OnAnnotationTableToggleOptionUpdated();
    }

    private void UpdateOnAnnotationTableToggleOption_RedoActionHandler(OldAndNewPair<bool> data)
    {
      // The new flag is written back first, because an undo may have changed it since the do
      // action ran.
      AnnotationTableOptions.IsAnnotationTableVisible = data.NewObject;
      UpdateAnnotationTableLayer(CanvasOptions);
      LastAnnotationTableToggleUpdateOn = data.NewObject;
      OnAnnotationTableToggleOptionUpdated();
    }

    /// <summary>
    /// Rebuilds the annotation table layer and records a clone of the new field manager, not the
    /// object that was passed in, as the last state applied.
    /// </summary>
    private void UpdateOnAnnotationTableOptions_DoActionHandler(
      OldAndNewPair<ICanvasAnnotationTableFieldElementManager> data)
    {
      UpdateAnnotationTableLayer(CanvasOptions);
      LastAnnotationTableFieldElementManagerUpdateOn = (ICanvasAnnotationTableFieldElementManager)
                                                       data.NewObject.Clone();
    }

    private void UpdateOnAnnotationTableOptions_UndoActionHandler(
      OldAndNewPair<ICanvasAnnotationTableFieldElementManager> data)
    {
      // The cast throws InvalidCastException if DomainProject is not an IStormSewerProject.
      ICanvasProfileSettingsManager settingsManager = ((IStormSewerProject) DomainProject).CanvasProfileSettingsManager;
      // The old manager object itself goes back into the project settings; only the last-updated
      // record receives a clone.
      settingsManager.CanvasAnnotationTableFieldElementManager = data.OldObject;
      UpdateAnnotationTableLayer(CanvasOptions);
      LastAnnotationTableFieldElementManagerUpdateOn = 
        (ICanvasAnnotationTableFieldElementManager) data.OldObject.Clone();
    }

    /// <summary>
    /// Puts the new field manager back into the project settings before rebuilding the table layer,
    /// then records a clone of it.
    /// </summary>
    private void UpdateOnAnnotationTableOptions_RedoActionHandler(
      OldAndNewPair<ICanvasAnnotationTableFieldElementManager> data)
    {
      ICanvasProfileSettingsManager settingsManager = ((IStormSewerProject) DomainProject).CanvasProfileSettingsManager;
      settingsManager.CanvasAnnotationTableFieldElementManager = data.NewObject;
      UpdateAnnotationTableLayer(CanvasOptions);
      LastAnnotationTableFieldElementManagerUpdateOn = 
        (ICanvasAnnotationTableFieldElementManager) data.NewObject.Clone();
    }
    #endregion

    #region Implementation

    /// <summary>
    /// Does nothing when no drawing control is attached.
    /// </summary>
    private void RefreshDrawing()
    {
      if (CanvasDrawingControl != null)
      {
        CanvasDrawingControl.Redraw();
      }
    }

    /// <summary>
    /// Returns the canvas layer with the given ID, adding it first if the canvas does not have one
    /// yet.
    /// </summary>
    private ICanvasLayer GetOrCreateLayer(ICanvas canvas, int layerId)
    {
      ICanvasLayer layer = canvas.GetLayer(layerId);
      if (layer == null)
      {
        layer = canvas.AddLayer(layerId);
      }

      return layer;
    }

    /// <summary>
    /// Replaces only spaces, so "Ground Line" becomes "Ground_Line" and all other characters are
    /// kept.
    /// </summary>
    private string MakeDXFLayerNameFromLabel(string layerLabel)
    {
      return layerLabel.Replace(' ', '_');
    }

    /// <summary>
    /// Adds one text label per axis whose formatter yields non-empty text. Each call adds new
    /// objects; to change the text of existing labels, use UpdateHorizontalAxisLabelText and
    /// UpdateVerticalAxisLabelText instead.
    /// </summary>
    private void AddAxisLabels( ICanvas canvas, ICanvasOptions canvasOptions )
    {
      // Be careful here with position assumptions.  Make sure your canvas supports what you want here.
      IGridCanvasObject gridObject = ProfileCanvasContainer.GridObject;
      if (gridObject != null)
      {
        // Top is the vertical maximum and Bottom is the vertical minimum, so Top is greater than
        // Bottom for any valid vertical range.
        GeometryRectangle gridExtents = GeometryRectangle.FromLTRB(canvasOptions.AxisOptions.HorizontalAxisOptions.Minimum,
                                                                   canvasOptions.AxisOptions.VerticalAxisOptions.Maximum,
                                                                   canvasOptions.AxisOptions.HorizontalAxisOptions.Maximum,
                                                                   canvasOptions.AxisOptions.VerticalAxisOptions.Minimum);

        // The horizontal label sits at the horizontal midpoint, 5 units below the grid bottom; the
        // vertical label sits 50 units left of the grid, halfway up. For example, a horizontal
        // range of 0 to 1000 and a vertical range of 100 to 200 place them at (500, 95) and (-50,
        // 150).
        GeometryPoint horizontalAxisLabelPosition = new GeometryPoint(gridExtents.Left + 0.5 * (gridExtents.Right - gridExtents.Left), gridExtents.Bottom - 5.0);
        GeometryPoint verticalAxisLabelPosition = new GeometryPoint(gridExtents.Left - 50.0, gridExtents.Bottom + 0.5 * ( gridExtents.Top - gridExtents.Bottom ));

        string hAxisText = GetAxisLabelText(gridObject.HorizontalAxisNumericFormatter);
        if (hAxisText != null && hAxisText.Length > 0)
        {
          // GetLayer is used rather than GetOrCreateLayer, so the label layers must already exist
          // on the canvas.
          ICanvasLayer hAxisLabelLayer = canvas.GetLayer((int)Profile.CanvasLayer.HorizontalAxisLabels);
          // The new object takes the layer's next free ID, so repeated calls add further labels
          // rather than replacing the existing one.
          ITextCanvasObject hAxisLabelObject = hAxisLabelLayer.AddCanvasObjectAs<ITextCanvasObject>(CanvasObjectType.TextCanvasObject, hAxisLabelLayer.GetNextAvailableID());
          hAxisLabelObject.UpdateAlignTextWithPolyline(false);
          hAxisLabelObject.UpdateGeometry(horizontalAxisLabelPosition);
          hAxisLabelObject.UpdateJustification( HorizontalJustification.Center, VerticalJustification.Bottom );
          hAxisLabelObject.UpdateRotation(0.0);
          hAxisLabelObject.UpdateScale(new GeometryPoint(1.0, 1.0));
          hAxisLabelObject.UpdateText( hAxisText );
        }

        string vAxisText = GetAxisLabelText(gridObject.VerticalAxisNumericFormatter);
        if (vAxisText != null && vAxisText.Length > 0)
        {
          ICanvasLayer vAxisLabelLayer = canvas.GetLayer((int)Profile.CanvasLayer.VerticalAxisLabels);
          ITextCanvasObject vAxisLabelObject = vAxisLabelLayer.AddCanvasObjectAs<ITextCanvasObject>(CanvasObjectType.TextCanvasObject, vAxisLabelLayer.GetNextAvailableID());
          vAxisLabelObject.UpdateAlignTextWithPolyline(false);
          vAxisLabelObject.UpdateGeometry(verticalAxisLabelPosition);
          vAxisLabelObject.UpdateJustification(HorizontalJustification.Center, VerticalJustification.Top);
          // Rotated 90 degrees so the text runs along the vertical axis.
          vAxisLabelObject.UpdateRotation(90.0);
          vAxisLabelObject.UpdateScale(new GeometryPoint(1.0, 1.0));
          vAxisLabelObject.UpdateText(vAxisText);
        }
      }
    }

    /// <summary>
    /// Rewrites the text of every text object on the horizontal-label layer with the current
    /// formatter label. Nothing changes if the grid, the layer, the objects or the text is missing.
    /// </summary>
    private void UpdateHorizontalAxisLabelText()
    {
      IGridCanvasObject gridObject = ProfileCanvasContainer.GridObject;
      if (gridObject != null)
      {
        ICanvasLayer hAxisLabelLayer = ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.HorizontalAxisLabels);
        if (hAxisLabelLayer != null)
        {
          ITextCanvasObject[] hAxisLabelObjects = hAxisLabelLayer.GetAllCanvasObjectsOfType<ITextCanvasObject>(CanvasObjectType.TextCanvasObject);
          if (hAxisLabelObjects != null && hAxisLabelObjects.Length > 0)
          {
            string hAxisText = GetAxisLabelText(gridObject.HorizontalAxisNumericFormatter);
            if (hAxisText != null && hAxisText.Length > 0)
            {
              for (int index = 0; index < hAxisLabelObjects.Length; ++index)
              {
                hAxisLabelObjects[index].UpdateText(hAxisText);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Vertical counterpart of UpdateHorizontalAxisLabelText. Every text object on the
    /// vertical-label layer receives the current vertical formatter label.
    /// </summary>
    private void UpdateVerticalAxisLabelText()
    {
      IGridCanvasObject gridObject = ProfileCanvasContainer.GridObject;
      if (gridObject != null)
      {
        ICanvasLayer vAxisLabelLayer = ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.VerticalAxisLabels);
        if (vAxisLabelLayer != null)
        {
          ITextCanvasObject[] vAxisLabelObjects = vAxisLabelLayer.GetAllCanvasObjectsOfType<ITextCanvasObject>(CanvasObjectType.TextCanvasObject);
          if (vAxisLabelObjects != null && vAxisLabelObjects.Length > 0)
          {
            string vAxisText = GetAxisLabelText(gridObject.VerticalAxisNumericFormatter);
            if (vAxisText != null && vAxisText.Length > 0)
            {
              for (int index = 0; index < vAxisLabelObjects.Length; ++index)
              {
                vAxisLabelObjects[index].UpdateText(vAxisText);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Fills the localized axis-label template with the formatter's label and display unit. A null
    /// formatter gives null, which callers treat as "no label".
    /// </summary>
    private string GetAxisLabelText(NumericFormatter numericFormatter)
    {
      if (numericFormatter != null)
      {
        return TextManager.Current["ProfileCanvasManager_AxisLabelTemplate", numericFormatter.Label, numericFormatter.DisplayUnitLabel];
      }

      return null;
    }

    /// <summary>
    /// The branch is chosen by the unit system of DrawingScaleNumericFormatter, not by the options
    /// themselves. For US customary units, the US scales are passed through unchanged along with
    /// the US base text height.
    /// </summary>
    private void GetDrawingScales(ICanvasOptions options, out double horizontalScale, out double verticalScale, out double baseTextHeightInInches)
    {
      if (DrawingScaleNumericFormatter.DisplayUnit.UnitSystem == UnitSystem.UsCustomary)
      {
        horizontalScale = options.AxisOptions.HorizontalAxisOptions.USScale;
        verticalScale = options.AxisOptions.VerticalAxisOptions.USScale;

        baseTextHeightInInches = BASE_TEXT_HEIGHT_IN_INCHES_FOR_US;
        return;
      }

      // In metric, each axis's MetricScale is multiplied by the inch-to-centimetre conversion
      // factor, and the result is treated as meters and converted to feet.
      horizontalScale = Unit.Feet.ConvertFrom(options.AxisOptions.HorizontalAxisOptions.MetricScale * Unit.Inches.ConversionFactor(Unit.Centimeters), Unit.Meters);
      verticalScale = Unit.Feet.ConvertFrom(options.AxisOptions.VerticalAxisOptions.MetricScale * Unit.Inches.ConversionFactor(Unit.Centimeters), Unit.Meters);

      // 5cm for the default height.
      baseTextHeightInInches = BASE_TEXT_HEIGHT_IN_INCHES_FOR_SI;
    }

    /// <summary>
    /// Returns the axis increment in feet. US customary units return USIncrement unchanged;
    /// otherwise MetricIncrement is converted from meters, so 10 gives about 32.81.
    /// </summary>
    private double GetIncrementInFeet(IAxisOptions axisOptions)
    {
      if (DrawingScaleNumericFormatter.DisplayUnit.UnitSystem == UnitSystem.UsCustomary)
      {
        return axisOptions.USIncrement;
      }

      return Unit.Feet.ConvertFrom(axisOptions.MetricIncrement, Unit.Meters);
    }

    /// <summary>
    /// Convenience overload for callers that need the closest end points but not their indices.
    /// </summary>
    private void PairUpClosestEndPoints(GeometryPointCollection point1Collection,
                                        GeometryPointCollection point2Collection, out GeometryPoint endPoint1,
                                        out GeometryPoint endPoint2)
    {
      int point1Index;
      int point2Index;
      PairUpClosestEndPoints(point1Collection, point2Collection, out endPoint1, out endPoint2, out point1Index, out point2Index);
    }

    /// <summary>
    /// Finds which end of each point collection lies closest to the other, comparing X distance
    /// only. Both collections must be non-empty, or the indexing throws. On ties, the checks favour
    /// start-start, then start-end, then end-start, then end-end.
    /// </summary>
    private void PairUpClosestEndPoints(GeometryPointCollection point1Collection,
                                        GeometryPointCollection point2Collection, out GeometryPoint endPoint1,
                                        out GeometryPoint endPoint2, out int point1Index, out int point2Index)
    {
      // For example, with collection 1 spanning X 0 to 10 and collection 2 spanning X 12 to 30,
      // the four distances are 12, 30, 2 and 20, so end-start wins and the indices are (Count1 -
      // 1, 0).
      double startToStart = Math.Abs(point1Collection[0].X - point2Collection[0].X);
      double startToEnd = Math.Abs(point1Collection[0].X - point2Collection[point2Collection.Count - 1].X);
      double endToStart = Math.Abs(point1Collection[point1Collection.Count - 1].X - point2Collection[0].X);
      double endToEnd = Math.Abs(point1Collection[point1Collection.Count - 1].X - point2Collection[point2Collection.Count - 1].X);

      if (startToStart <= MathLibrary.Min(startToEnd, endToStart, endToEnd))
      {
        point1Index = 0;
        point2Index = 0;
      }
      else if (startToEnd <= Math.Min(endToStart, endToEnd))
      {
        point1Index = 0;
        point2Index = point2Collection.Count - 1;
      }
      else if (endToStart <= endToEnd)
      {
        point1Index = point1Collection.Count - 1;
        point2Index = 0;
      }
      else
      {
        point1Index = point1Collection.Count - 1;
        point2Index = point2Collection.Count - 1;
      }

      endPoint1 = point1Collection[point1Index];
      endPoint2 = point2Collection[point2Index];
    }

    /// <summary>
    /// Starts from the structure minimum and lowers it by the ground-line and result-line minimums;
    /// NaN marks those two as absent. For example, structure 100, ground 95 and results NaN give
    /// 95.
    /// </summary>
    private double GetGridVerticalMinimum()
    {
      double verticalMinimum = StructureVerticalMinimum;

      if (!double.IsNaN(GroundLineVerticalMinimum))
      {
        verticalMinimum = Math.Min(verticalMinimum, GroundLineVerticalMinimum);
      }

      if (!double.IsNaN(ResultLinesVerticalMinimum))
      {
        verticalMinimum = Math.Min(verticalMinimum, ResultLinesVerticalMinimum);
      }

      return verticalMinimum;
    }

    /// <summary>
    /// Same as GetGridVerticalMinimum but takes the largest value; a ground-line or result-line
    /// maximum of NaN is ignored.
    /// </summary>
    private double GetGridVerticalMaximum()
    {
      double verticalMaximum = StructureVerticalMaximum;

      if (!double.IsNaN(GroundLineVerticalMaximum))
      {
        verticalMaximum = Math.Max(verticalMaximum, GroundLineVerticalMaximum);
      }

      if (!double.IsNaN(ResultLinesVerticalMaximum))
      {
        verticalMaximum = Math.Max(verticalMaximum, ResultLinesVerticalMaximum);
      }

      return verticalMaximum;
    }
    /// <summary>
    /// Extends a running Y range over the points. When isMinMaxValid is false, the first point
    /// seeds both bounds and sets the flag, so min and max do not need to start at sentinel values.
    /// For example, starting invalid with Y values 5, 2 and 9 gives min 2, max 9 and a valid flag.
    /// A null or empty array leaves everything unchanged.
    /// </summary>
    private void UpdateMinMaxY(GeometryPoint[] points, ref bool isMinMaxValid, ref double minY, ref double maxY)
    {
      if (points != null && points.Length > 0)
      {
        for (int index = 0; index < points.Length; ++index)
        {
          if (isMinMaxValid)
          {
            minY = Math.Min(minY, points[index].Y);
            maxY = Math.Max(maxY, points[index].Y);
          }
          else
          {
            minY = points[index].Y;
            maxY = points[index].Y;
            isMinMaxValid = true;
          }
        }
      }
    }
    
    /// <summary>
    /// First rebuilds each element-symbology annotation definition's list of already annotated
    /// elements from the canvas objects on its layer. It then asks the definition manager to
    /// annotate the remaining elements. Definitions of other types are skipped in the first step.
    /// </summary>
    private void RefreshAllActiveAnnotation()
    {
      // Refresh existing annotated element IDs
      ElementListManagerElementCollection annotationDefinitions = AnnotationDefinitionManager.Elements();
      for (int i = 0; i < annotationDefinitions.Count; ++i)
      {
        ElementSymbologyAnnotationDefinition annotationDefinition = annotationDefinitions[i] as ElementSymbologyAnnotationDefinition;
        if (annotationDefinition != null)
        {
          // Cleared before refilling, so a definition whose layer is missing ends up with an empty
          // list.
          annotationDefinition.ExistingAnnotatedElementIDs.Clear();                    
          int layerID = GetLayerIDForAnnotationID(annotationDefinition.AnnotationID);
          ICanvasLayer layer = Canvas.GetLayer(layerID);

          if (layer != null)
          {
            ICanvasObject[] cObjects = layer.GetAllCanvasObjects();
            for (int j = 0; j < cObjects.Length; ++j)
            { 
              // Each canvas object on the layer is mapped back to the element it annotates.
              int elementID = GetElementIDForCanvasObjectID(cObjects[j].ID);
              annotationDefinition.ExistingAnnotatedElementIDs.Add(elementID);
            }
          }
        }
      }
      
      // Annotate new elements according to annotation definitions
      if (FeatureManager is IFeatureAnnotationManager)
      {
        // Runs only when FeatureManager implements IFeatureAnnotationManager; otherwise no new
        // annotation is added.
        AnnotationDefinitionManager.RefreshAllActiveAnnotation((IFeatureAnnotationManager) FeatureManager, DomainApplicationModel);
      }
    }

    /// <summary>
    /// Node annotation defaults: left and bottom justified, with a leader line and an arrow shown.
    /// </summary>
    private CanvasAnnotationPropertiesElement CreateNewDefaultAnnotationPropertiesElementForNodes()
    {
      CanvasAnnotationPropertiesElement annotationPropertiesElement =
        new CanvasAnnotationPropertiesElement();

      annotationPropertiesElement.HorizontalJustification = (int)HorizontalJustification.Left;
      annotationPropertiesElement.VerticalJustification = (int)VerticalJustification.Bottom;
      annotationPropertiesElement.ShowLeaderLine = true;
      annotationPropertiesElement.ShowLeaderArrow = true;

      return annotationPropertiesElement;
    }

    /// <summary>
    /// Link annotation defaults: centred above the pipe and aligned with it, with no leader line or
    /// arrow. This matches the undo and redo handlers, which remove leader lines from aligned link
    /// text.
    /// </summary>
    private CanvasLinkAnnotationPropertiesElement CreateNewDefaultAnnotationPropertiesElementForLinks()
    {
      CanvasLinkAnnotationPropertiesElement annotationPropertiesElement =
        new CanvasLinkAnnotationPropertiesElement();

      annotationPropertiesElement.HorizontalJustification = (int)HorizontalJustification.Center;
      annotationPropertiesElement.VerticalJustification = (int)VerticalJustification.Bottom;
      annotationPropertiesElement.AlignTextWithPipes = true;
      annotationPropertiesElement.ShowLeaderLine = false;
      annotationPropertiesElement.ShowLeaderArrow = false;

      return annotationPropertiesElement;
    }
    #endregion
  }
}
