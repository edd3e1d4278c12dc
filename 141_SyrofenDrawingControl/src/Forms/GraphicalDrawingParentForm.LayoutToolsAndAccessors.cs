/*
 * Part of the graphical parent form that switches the active drawing tool by name, records a
 * feature-tracking mark for that choice, imports submodels, forwards drag-and-drop, and exposes
 * the controls, models, state flags and number formatters the rest of the form uses. Most
 * accessors reach through GraphicalParentFormModel: LayoutController comes from it, and the tool
 * manager used by UseLayoutTool comes from LayoutController. DrawingControl is found from
 * whichever tabbed document is active, and IsCurrentProjectOpen is checked before any call on it.
 * The ClosingProject and IsOpening setters copy their value into ParentFormUIModel. The
 * zoom-percent formatter and handler are built on first use from the current project and then
 * reused.
 */
using System;
using System.Drawing.Printing;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Forms;

using TD.SandDock;

using Support=Syrofen.Support.Support;
using User=Syrofen.Support.User;
using GLGraphics=Syrofen.GraphicsLibrary.OpenGL;
using DataExtensions= Syrofen.UserDataExtensions;

using Syrofen.Domain;
using Syrofen.Drawing;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Domain.DataExchange;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.Application;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Windows.Forms.Forms;


using Syrofen.Drawing.Control.Components;
using Syrofen.Drawing.Windows.Forms.Components;

using ControlComponents = Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Support;

using Syrofen.Support.Support;
using StdTextMgr= Syrofen.Support.Support.TextManager;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Units;
using Syrofen.Drawing.Support;

#region using items from ModelBuilder
//WAITUSING using Syrofen.ModelBuilder.Forms;
//WAITUSING using Syrofen.ModelBuilder.Domain;
#endregion using items from ModelBuilder

using Syrofen.Maps.Domain;
using Syrofen.GraphicsLibrary.OpenGL;
using Syrofen.UserDataExtensions.Forms;

namespace Syrofen.Drawing.Control.Forms
{
    /// <summary>
    /// Base graphical parent form from which most of the core app derives
    /// </summary>
    public partial class GraphicalDrawingParentForm : SyrofenParentForm, Syrofen.Support.Support.IDragDropTarget
    {
        /// <summary>
        /// Makes the named tool current, resets cursors, then records a feature-tracking mark for
        /// the name. A name unknown to the tool manager throws before anything changes. A name the
        /// manager knows but the switch does not throws too, but by then the tool is already
        /// current and the first cursor reset has run.
        /// </summary>
        protected virtual void UseLayoutTool(string aname)
        {
            // The product is read once up front. Only the pressure junction and pressure pipe
            // cases use it, to choose between two tracking ids.
            HmiProductBeta product = (HmiProductBeta)GraphicalParentFormModel.ApplicationDescription.HmiProduct;
            // ToolNamed returns null for a name it does not know, and null goes to the
            // NotSupportedException branch below.
            IDrawingTool linktool = LayoutController.DrawingToolManager.ToolNamed(aname);
            if (linktool != null)
            {
                // LayoutTool instances receive the requested name through ActivateLinkTool before
                // they become current. Other tool types are made current without that call.
                if (linktool is LayoutTool)
                {
                    ((LayoutTool)linktool).ActivateLinkTool(aname);
                }

                LayoutController.DrawingToolManager.CurrentTool = linktool;
            }
            else
            {
                // The exception message starts with the rejected name, so a caller's log shows
                // which palette or menu name failed.
                throw new NotSupportedException(aname + " not understood.");
            }

            // First cursor reset, run right after the tool switch. The drawing control picks its
            // cursor for the new tool only when a project is open and a drawing tab is active.
            if ((LayoutController != null) &&
                (LayoutController.DrawingToolManager != null) &&
                (LayoutController.DrawingToolManager.CurrentTool != null))
            {
                if (IsCurrentProjectOpen &&
                    (DrawingControl != null))
                {
                    DrawingControl.ResetToAppropriateCursor();
                }
                // While the form is locked down, the form cursor is left as it is, so any cursor
                // set for the lock survives the tool change.
                if (!IsLockedDown)
                {
                    this.Cursor = Cursors.Default;
                    Cursor.Current = Cursors.Default;
                }
            }

            // Maps each tool name to one tracking id. A palette name and its "MenuItem" twin share
            // a case, so both ways of picking a tool count as the same feature. Hydraulic control
            // valves, Layout, both pond route names, headwall and gas regulation valve are
            // accepted but record nothing. Any other name throws in the default case.
            switch (aname)
            {
                case ("ViewPan"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ViewPan);
                        break;
                    }
                case ("ViewZoomExtents"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ViewZoomExtents);
                        break;
                    }
                case ("ViewZoomIn"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ViewZoomIn);
                        break;
                    }
                case ("ViewZoomOut"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ViewZoomOut);
                        break;
                    }
                case ("ViewZoomRealtime"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ViewZoomRealtime);
                        break;
                    }
                // The selection tool is tracked under the layout-select id, not a view id like the
                // cases above.
                case ("PaletteSelect"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutSelect);
                        break;
                    }
                case ("PaletteCatchBasin"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutCatchBasin);
                        break;
                    }

                case ("PaletteCatchment"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutCatchment);
                        break;
                    }

                case ("PaletteChannel"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutChannel);
                        break;
                    }

                case ("PaletteConduit"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutConduit);
                        break;
                    }

                case ("PaletteCrossSectionNode"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutCrossSection);
                        break;
                    }
                case ("PaletteFlowControlValve"):
                case ("MenuItemPaletteFlowControlValve"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutFCV);
                        break;
                    }
                case ("PaletteGeneralPurposeValve"):
                case ("MenuItemPaletteGeneralPurposeValve"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutGPV);
                        break;
                    }
                case ("PaletteManhole"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutManhole);
                        break;
                    }

                case ("PaletteOutfall"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutOutfall);
                        break;
                    }
                case ("PaletteGutter"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutGutter);
                        break;
                    }
                case ("PaletteHydrant"):
                case ("MenuItemPaletteHydrant"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutHydrant);
                        break;
                    }
                case ("PaletteHydraulicControlValves"):
                    {
                        break;
                    }
                case ("PaletteIsolationValve"):
                case ("MenuItemPaletteIsolationValve"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutIsoValve);
                        break;
                    }
                // A junction chamber is recorded under the transition id, not an id of its own.
                case ("PaletteJunctionChamber"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutTransition);
                        break;
                    }
                case ("PaletteLayout"):
                    {
                        break;
                    }

                case ("PaletteNonDomainElementsBorder"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutBorder);
                        break;
                    }
                case ("PaletteNonDomainElementsLine"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutLine);
                        break;
                    }

                case ("PaletteNonDomainElementsText"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutText);
                        break;
                    }

                case ("PalettePond"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutPond);
                        break;
                    }

                case ("PalettePondOutletStructure"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutPondOutletStructure);
                        break;
                    }

                case ("PalettePondRoute"):
                case ("PalettePondRoute2"):
                    {
                        break;
                    }

                case ("PalettePressureBreakerValve"):
                case ("MenuItemPalettePressureBreakerValve"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutPBV);
                        break;
                    }
                case ("PalettePressureJunction"):
                case ("MenuItemPalettePressureJunction"):
                    {
                        // For the three products listed, a pressure junction counts as a plain
                        // junction. Every other product records the pressure-junction id.
                        switch (product)
                        {
                            case (HmiProductBeta.Melrevik):
                            case (HmiProductBeta.CulvertMaster):
                            case (HmiProductBeta.Montana):
                                {
                                    GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutJunction);
                                    break;
                                }
                            default:
                                {
                                    GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutPressureJunction);
                                    break;
                                }
                        }
                        break;
                    }
                case ("PaletteCustomerNode"):
                case ("MenuItemPaletteCustomerNode"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutCustomer);
                        break;
                    }
                case ("PaletteScadaElement"):
                case ("MenuItemPaletteScadaElement"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutScadaElement);
                        break;
                    }
                case ("MenuItemPaletteTapNode"):
                case ("PaletteTapNode"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutTap);
                        break;
                    }

                case ("PalettePressurePipe"):
                case ("MenuItemPalettePressurePipe"):
                    {
                        // The pipe case follows the same pattern with its own product list. Two
                        // products match the junction list, but the third differs, so a product
                        // can record a plain pipe yet a pressure junction, or the other way round.
                        switch (product)
                        {
                            case (HmiProductBeta.Melrevik):
                            case (HmiProductBeta.CulvertMaster):
                            case (HmiProductBeta.HammerPro):
                                {
                                    GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutPipe);
                                    break;
                                }
                            default:
                                {
                                    GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutPressurePipe);
                                    break;
                                }
                        }
                        break;
                    }
                case ("PaletteLateralLink"):
                case ("MenuItemPaletteLateralLink"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutLateral);
                        break;
                    }
                case ("PalettePressureReducingValve"):
                case ("MenuItemPalettePressureReducingValve"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutPRV);
                        break;
                    }
                case ("PalettePressureSustainingValve"):
                case ("MenuItemPalettePressureSustainingValve"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutPSV);
                        break;
                    }
                case ("PalettePump"):
                case ("MenuItemPalettePump"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutPump);
                        break;
                    }
                case ("PalettePumpStation"):
                case ("MenuItemPalettePumpStation"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutPumpStation);
                        break;
                    }
                case ("PaletteLID"):
                case ("MenuItemPaletteLID"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutLIDControl);
                        break;
                    }
                case ("PaletteReservoir"):
                case ("MenuItemPaletteReservoir"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutReservoir);
                        break;
                    }
                case ("PaletteHeadwall"):
                case ("MenuItemPaletteHeadwall"):
                    {
                        break;
                    }
                case ("PaletteSpotElevation"):
                case ("MenuItemPaletteSpotElevation"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutSpotElev);
                        break;
                    }
                case ("PaletteTank"):
                case ("MenuItemPaletteTank"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutTank);
                        break;
                    }
                case ("PaletteThrottleControlValve"):
                case ("MenuItemPaletteThrottleControlValve"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutTCV);
                        break;
                    }
                case ("PaletteVariableSpeedPumpBattery"):
                case ("MenuItemPaletteVariableSpeedPumpBattery"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutVSPB);
                        break;
                    }
                case ("PaletteWetWell"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutWetWell);
                        break;
                    }
                case ("PaletteTurbine"):
                case ("MenuItemPaletteTurbine"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutTurbine);
                        break;
                    }
                case ("PalettePeriodic"):
                case ("MenuItemPalettePeriodic"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutPeriodicHeadFlow);
                        break;
                    }
                case ("PaletteAirValve"):
                case ("MenuItemPaletteAirValve"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutAirValve);
                        break;
                    }
                case ("PaletteHydropneumaticTank"):
                case ("MenuItemPaletteHydropneumaticTank"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutHydroTank);
                        break;
                    }
                case ("PaletteSavSrv"):
                case ("MenuItemPaletteSavSrv"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutSurgeValve);
                        break;
                    }
                case ("PaletteHammerCheckValve"):
                case ("MenuItemPaletteHammerCheckValve"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutCheckValve);
                        break;
                    }
                case ("PaletteRuptureDisk"):
                case ("MenuItemPaletteRuptureDisk"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutRuptureDisk);
                        break;
                    }
                case ("PaletteDischargeToAtmosphere"):
                case ("MenuItemPaletteDischargeToAtmosphere"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutDischarge2Atmosphere);
                        break;
                    }
                case ("PaletteOrificeBetweenPipes"):
                case ("MenuItemPaletteOrificeBetweenPipes"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutOrificeBetweenPipes);
                        break;
                    }
                case ("PaletteValveWithLinearAreaChange"):
                case ("MenuItemPaletteValveWithLinearAreaChange"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutValveWithLinearAreaChange);
                        break;
                    }
                case ("PaletteSurgeTank"):
                case ("MenuItemPaletteSurgeTank"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutSurgeTank);
                        break;
                    }
                case ("PaletteGasRegulationValve"):
                case ("MenuItemPaletteGasRegulationValve"):
                    {
                        break;
                    }
                case ("PalettePropertyConnection"):
                case ("MenuItemPalettePropertyConnection"):
                    {
                        GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsLayoutPC);
                        break;
                    }
                // Reached only for names the tool manager accepted but this switch lacks. The tool
                // stays current when this throws, and the second cursor reset below does not run.
                default:
                    {
                        throw new NotSupportedException(aname.ToString() + " not understood.");
                    }
            }

            // Second cursor reset, after tracking. Unlike the first, it sets the default cursor
            // even while the form is locked down.
            if ((LayoutController != null) &&
                (LayoutController.DrawingToolManager != null) &&
                (LayoutController.DrawingToolManager.CurrentTool != null))
            {
                if (IsCurrentProjectOpen &&
                    (DrawingControl != null))
                {
                    // Trigger ResetToAppropriateCursor
                    DrawingControl.ResetToAppropriateCursor();
                }
                this.Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Overridable factory, so derived forms can return their own wrapper around this form.
        /// </summary>
        protected virtual ParentFormWrapper NewParentFormWrapper()
        {
            return new ParentFormWrapper(this);
        }

        /// <summary>
        /// Every menu gets a null tag at this level.
        /// </summary>
        protected override object GetMenuItemTag(object menu)
        {
            return null;
        }

        /// <summary>
        /// Imports a submodel. It returns true only when, after the import command, a project is
        /// open and a drawing tab is active, and in that case it zooms to the opened content. Lazy
        /// initialization runs first so the command finds the form ready. If the command throws,
        /// the exception propagates, but the finally block still runs.
        /// </summary>
        protected virtual bool ImportSubmodel()
        {
            bool boolContinue = false;
            DoLazyInitialization(true);
            try
            {
                ParentFormUIModel.ExecuteCommand(CommandType.SubmodelsImport);

                if (IsCurrentProjectOpen &&
                    (DrawingControl != null))
                {
                    boolContinue = true;

                    // Zoom on Open
                    DrawingControl.ZoomOnOpen();
                }
            }
            finally
            {
                // Runs whether or not the import succeeded. With a project open and a drawing tab
                // present, it rebuilds the layout controller and refreshes the scenario list so
                // the view reflects imported elements. The cursor is reset in every case.
                if (IsCurrentProjectOpen &&
                    (DrawingControl != null))
                {
                    // The null progress indicator reloads the layout controller without showing
                    // any progress.
                    GraphicalParentFormModel.ReloadLayoutController(new Syrofen.Support.User.NullProgressIndicator());
                    LoadScenarioList();
                }
                this.Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
            }

            return boolContinue;
        }

        /// <summary>
        /// The base call runs first so the standard DragDrop event subscribers are raised, then the
        /// form's own handler runs with the form as sender.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            DragDropHandler(this, drgevent);
        }

        /// <summary>
        /// Same order as the drop: base DragEnter subscribers first, then the form's own handler.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            DragEnterHandler(this, drgevent);
        }

        #region Control Accessors

        /// <summary>
        /// No application container at this level; returns null unless a derived form overrides it.
        /// </summary>
        protected virtual System.Windows.Forms.UserControl ApplicationUIContainer
        {
            get { return null; }
        }

        protected StatusStrip StatusBarGraphical
        {
            get { return statusBarGraphical; }
        }

        protected SandDockManager SandDockManager
        {
            get { return sandDockManager; }
        }
        #endregion Control Accessors

        #region General Accessors

        protected Syrofen.Framework.Windows.Forms.Application.SyrofenParentFormUIModelBase ParentFormUIModel
        {
            get { return m_uiformmodelParent; }
        }

        /// <summary>
        /// The docking manager's document container; it holds the tabbed documents that
        /// ActiveDocument and DrawingControl read from.
        /// </summary>
        protected virtual DocumentContainer DocumentContainer
        {
            get { return sandDockManager.DocumentContainer; }
        }

        /// <summary>
        /// May be null when no tabbed document is active, and DrawingControl checks for that.
        /// </summary>
        protected virtual DockControl ActiveDocument
        {
            get { return sandDockManager.ActiveTabbedDocument; }
        }
        #region "Docking/Saving State Management"

        /// <summary>
        /// Plain backing store for the project that is about to become current; nothing here reads
        /// it.
        /// </summary>
        protected IProject NewCurrentProject
        {
            get { return m_projectNewCurrentProject; }
            set { m_projectNewCurrentProject = value; }
        }
        /// <summary>
        /// The kind of the application lock now held; None while the application is not locked.
        /// </summary>
        protected ApplicationLockType ApplicationLockType { get; private set; }

        /// <summary>
        /// Stores the lock type before the base handler runs, so code reached from the base handler
        /// already sees the new lock kind.
        /// </summary>
        protected override void HandleApplicationLock(object sender, ApplicationLockEventArgs e)
        {
            ApplicationLockType = e.ApplicationLockType;
            base.HandleApplicationLock(sender, e);
        }

        /// <summary>
        /// Resets the lock type to None before the base unlock handling runs, mirroring the order
        /// in the lock handler.
        /// </summary>
        protected override void HandleApplicationUnlock(object sender, ApplicationLockEventArgs e)
        {
            ApplicationLockType = ApplicationLockType.None;
            base.HandleApplicationUnlock(sender, e);
        }

        /// <summary>
        /// Read by UseLayoutTool to decide whether the first cursor reset may set the default
        /// cursor.
        /// </summary>
        protected bool IsLockedDown
        {
            get { return m_boolIsLockedDown; }
            set { m_boolIsLockedDown = value; }
        }

        protected bool IsFixingSelection
        {
            get { return m_boolIsFixingSelection; }
            set { m_boolIsFixingSelection = value; }
        }

        /// <summary>
        /// The getter reads only the local field. The setter also pushes the value into
        /// ParentFormUIModel, so the two agree only while the value is changed through this
        /// property. Setting it needs ParentFormUIModel to be non-null.
        /// </summary>
        protected bool ClosingProject
        {
            get { return m_boolClosingProject; }
            set 
            { 
                m_boolClosingProject = value; 
                ParentFormUIModel.ClosingProject = ClosingProject;
            }
        }

        protected bool ProjectCloseCancelled
        {
            get { return m_boolProjectCloseCancelled; }
            set { m_boolProjectCloseCancelled = value; }
        }

        /// <summary>
        /// Same write-through as ClosingProject: the value is copied into ParentFormUIModel on
        /// every set, and the getter returns the local field.
        /// </summary>
        protected bool IsOpening
        {
            get { return m_boolIsOpening; }
            set 
            { 
                m_boolIsOpening = value; 
                ParentFormUIModel.IsOpening= IsOpening;
            }
        }

        protected bool IsRecentFileOpening 
        {
            get { return m_boolIsRecentFileOpening; }
            set { m_boolIsRecentFileOpening = value; }
        }

        #endregion "Docking/Saving State Management"
        /// <summary>
        /// An 'as' cast, so this is null when the base model is not a GraphicalParentFormModelBase.
        /// LayoutController and ImportSubmodel dereference it without a check.
        /// </summary>
        protected GraphicalParentFormModelBase GraphicalParentFormModel
        {
            get { return base.ParentFormModel as GraphicalParentFormModelBase; }
        }

        /// <summary>
        /// Active drawingcontrol (ie. the one on the current docked tab). Null if not found
        /// </summary>
        protected virtual GLDrawingControl DrawingControl
        {
            // Returns a control only when the active document holds exactly one child. Zero or
            // several children give null. With one child, the direct cast throws
            // InvalidCastException if that child is not a GLDrawingControl.
            get
            {
                if (ActiveDocument != null &&
                    ActiveDocument.Controls.Count == 1)
                {
                    return (GLDrawingControl)ActiveDocument.Controls[0];
                }
                return null;
            }
        }

        /// <summary>
        /// The setter writes straight through to the base model. The getter uses 'as', so a current
        /// project that is not graphical reads as null, and IsCurrentProjectOpen then reports
        /// false.
        /// </summary>
        protected GraphicalDomainProjectBase CurrentGraphicalProject
        {
            set { base.ParentFormModel.CurrentProject = value; }
            get { return base.ParentFormModel.CurrentProject as GraphicalDomainProjectBase; }
        }

        protected string DockingSettingsFilename
        {
            get { return GetType().ToString() + ".DockState." + Assembly.GetExecutingAssembly().GetName().Version.ToString() + ".xml"; }
        }

        /// <summary>
        /// Empty at this level; derived forms can override it to supply a file name.
        /// </summary>
        protected virtual string ToolbarSettingsFilename
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Read on every call, with no null check on GraphicalParentFormModel.
        /// </summary>
        protected LayoutControllerBase LayoutController
        {
            get { return GraphicalParentFormModel.LayoutController; }
        }

        protected ControlComponents.PropertyGridControl PropertyGridControl
        {
            get 
            {
                return GraphicalParentFormUIModel.PropertyGridControl; 
            }
        }

        /// <summary>
        /// Null-safe: a missing or non-graphical project counts as not open, so IsOpen is never
        /// called on null.
        /// </summary>
        protected bool IsCurrentProjectOpen
        {
            get { return CurrentGraphicalProject != null && CurrentGraphicalProject.IsOpen; }
        }

        /// <summary>
        /// Set from outside this part; GetZoomPercentString fills only the percent pair below, not
        /// these coordinate ones.
        /// </summary>
        protected Syrofen.Support.Units.NumericFormatter CoordinateNumericFormatter
        {
            get { return m_formatterCoordinate; }
            set { m_formatterCoordinate = value; }
        }

        protected Syrofen.Support.Units.NumericConversionHandler CoordinateConversionHandler
        {
            get { return m_conversionHandlerCoordinate; }
            set { m_conversionHandlerCoordinate = value; }
        }

        /// <summary>
        /// Null until GetZoomPercentString first finds a project with a numeric presentation
        /// manager. After that, it is kept for later calls.
        /// </summary>
        protected Syrofen.Support.Units.NumericFormatter PercentNumericFormatter
        {
            get { return m_formatterPercent; }
            set { m_formatterPercent = value; }
        }
        
        protected Syrofen.Support.Units.NumericConversionHandler PercentConversionHandler
        {
            get { return m_conversionHandlerPercent; }
            set { m_conversionHandlerPercent = value; }
        }

        /// <summary>
        /// Always true for this form.
        /// </summary>
        protected override bool CallAsyncOpened
        {
            get { return true; }
        }

        /// <summary>
        /// Always None; no project optimization strategy is used here.
        /// </summary>
        protected override ProjectOptimizationStrategy ProjectOptimization
        {
            get { return ProjectOptimizationStrategy.None; }
        }

        protected DockControl ActiveDockControl
        {
            get { return m_dockControlActive; }
            set { m_dockControlActive = value; }
        }        

        /// <summary>
        /// Reads -1 when there is no current graphical project. Writing with no project is silently
        /// ignored, so a value written then does not read back.
        /// </summary>
        protected virtual int SelectedElementId
        {
            get { return (CurrentGraphicalProject != null ? CurrentGraphicalProject.SelectedElementId : -1); }
            set 
            {
                if (CurrentGraphicalProject != null)
                    CurrentGraphicalProject.SelectedElementId = value;
            }
        }
        /// <summary>
        /// Same -1 rule and silent ignore as SelectedElementId.
        /// </summary>
        protected virtual int SelectedElementTypeId
        {
            get { return (CurrentGraphicalProject != null ? CurrentGraphicalProject.SelectedElementTypeId : -1); }
            set 
            {
                if (CurrentGraphicalProject != null)
                    CurrentGraphicalProject.SelectedElementTypeId = value; 
            }
        }

        protected bool IsInitialized
        {
            get { return m_boolIsInitialized; }
            set { m_boolIsInitialized = value; }
        }

        /// <summary>
        /// A null client project is ignored. Otherwise lazy initialization runs before the base
        /// opens the project, as in ImportSubmodel.
        /// </summary>
        protected override void OpenForClientProject(Syrofen.ProjectWiseFacade.ClientProject aclientproject)
        {
            if (aclientproject != null)
            {
                DoLazyInitialization(true);
                base.OpenForClientProject(aclientproject);
            }
        }

        /// <summary>
        /// Casts the application model directly, so a model of any other type throws
        /// InvalidCastException.
        /// </summary>
        protected Syrofen.Framework.Manager.ExternalToolElementManager ExternalToolElementManager
        {
            get { return ((DomainApplicationModel)ParentFormUIModel.ApplicationModel).ExternalToolManager; }
        }

        /// <summary>
        /// Returns the stored editor field; this property has no setter here.
        /// </summary>
        protected virtual IMenuItemEditor MenuExternalToolButtonItemEditor
        {
           get { return m_externalToolMenuButtonEditor; }
        }

        #endregion General Accessors

     
        /// <summary>
        /// Builds the status-bar zoom text. It returns an empty string when there is no model or
        /// project, or when no percent handler could be built. The formatter and handler are
        /// created only once, from the project current at that moment, and are reused even after
        /// the project changes.
        /// </summary>
        private string GetZoomPercentString(double zoomPercent)
        {
            if (ParentFormModel != null && CurrentGraphicalProject != null )
            {
                if ((PercentNumericFormatter == null) &&
                    (CurrentGraphicalProject.NumericPresentationManager != null))
                {
                    // Uses the project's unitless-percent formatter, looked up by its standard
                    // name, and wraps it in a conversion handler for the unitless-percent unit.
                    PercentNumericFormatter = CurrentGraphicalProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitlessPercent)];
                    PercentConversionHandler = new Syrofen.Support.Units.NumericConversionHandler(Unit.UnitlessPercent, PercentNumericFormatter);
                }

                if (PercentConversionHandler != null)
                {
                    // Converts the stored double into its display string. The text resource then
                    // takes two arguments: that string and the formatter's unit label.
                    string strZoomPercent = PercentConversionHandler.ViewStringFromStorageDouble(zoomPercent);
                    return StdTextMgr.Current["hdcf.GraphicalParentFormStatusBarTextZoomLevelAndUnitLabel", new string[] { strZoomPercent, PercentNumericFormatter.DisplayUnitLabel }];
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Copies every element of the external tool manager into a new array by index and replaces
        /// the model's whole list. Each element is cast, so an element of another type throws
        /// InvalidCastException. An empty manager yields an empty array, not null.
        /// </summary>
        private void HandleAddExternalToolMenuItems()
        {
            int cntList = ExternalToolElementManager.Count;
            ExternalToolElement[] ListOfExternalToolElements = new ExternalToolElement[cntList];
            for(int cntIndexListOfTools = 0; cntIndexListOfTools < cntList; cntIndexListOfTools++)
            {
                ListOfExternalToolElements[cntIndexListOfTools] = (ExternalToolElement)ExternalToolElementManager.ElementAt(cntIndexListOfTools);
            }
            GraphicalParentFormModel.ExternalTools = ListOfExternalToolElements;           
        }

        /// <summary>
        /// Removes only the first '&amp;'. For example, "&amp;File" gives "File", "Save &amp;As"
        /// gives "Save As", and "A&amp;&amp;B" gives "A&amp;B". Text with no '&amp;' is returned
        /// unchanged. A lone "&amp;" strips to empty, so the original "&amp;" is returned. Null
        /// input throws.
        /// </summary>
        private string StripAmpersands(string astringText)
        {
            string strStrippedText = string.Empty;
            int intAmpersandPosition = astringText.IndexOf("&");
            if ( intAmpersandPosition > 0 )
            {
                strStrippedText = astringText.Substring(0, intAmpersandPosition);
                strStrippedText += astringText.Substring(intAmpersandPosition + 1, (astringText.Length - (intAmpersandPosition + 1)));
            }
            else if (intAmpersandPosition == 0)
                strStrippedText = astringText.Substring(1, astringText.Length - 1);

            // An empty result falls back to the input, which covers both "no ampersand" and
            // "nothing left after stripping".
            if (strStrippedText != string.Empty)
                return strStrippedText;
            else
                return astringText;             
        }

        /// <summary>
        /// Deselects through SelectElement, then sets both selection ids to -1, the same value the
        /// getters give when there is no project. With no current project, the two writes do
        /// nothing.
        /// </summary>
        protected void ClearSelection()
        {
            SelectElement(0, -1);
            SelectedElementId = -1;
            SelectedElementTypeId = -1;
        }

      
    }
}
