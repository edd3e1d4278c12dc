/*
 * Relays pointer positions to the feature manager's mouse-move object and tracks whether mouse
 * movement has ended. InitializeEvents fetches that object through the shared static component
 * pointer, caches it and subscribes to its MouseMoveEnded event. UnInitializeEvents removes that
 * subscription and does nothing if InitializeEvents never ran. SetLocation forwards coordinates to
 * the cached object.
 */
using System;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using AcadInterop;
using Syrofen.Support.Support;
using Syrofen.ComInterfaces;
using Syrofen.Drawing.Control.Application;
using Syrofen.Mapping;
using System.Windows.Forms;

namespace Syrofen.ComInterfaces
{
    partial class MouseMoveHandler : IDisposable
    {
		protected IMouseMove pMouseMove = null;
        protected unsafe static CSyrofenComponent* pixdaNixComponent;
		protected unsafe static CMouseMoveBase* psRefClass;
		protected bool mouseMoveEnded;

		public MouseMoveHandler() 
		{
			mouseMoveEnded = false;
		}

        public unsafe void InitializeEvents()
        {
			// The object is cached, so a later change in the feature manager is not seen until
			// this runs again; a second call also adds a second subscription.
			pMouseMove = Module1.GetFeatureManager(pixdaNixComponent).mouseMove;
			pMouseMove.MouseMoveEnded += new EventHandler(HandleMouseMoveEnded);
        }

		public void UnInitializeEvents()
		{
			if (pMouseMove != null)
			{
				pMouseMove.MouseMoveEnded -= new EventHandler(HandleMouseMoveEnded);
			}
		}

		public void SetLocation(double x, double y)
		{
			IMouseMove move = pMouseMove;
			if (move != null)
			{
				move.SetLocation(x, y);
			}
			// Pumps pending Windows messages even when no mouse-move object is cached, so queued
			// UI work runs between position updates.
			System.Windows.Forms.Application.DoEvents();
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool MouseMoveEnded()
		{
			// Stays false from construction until the flag is set elsewhere.
			return mouseMoveEnded;
		}
		public unsafe static void SetValueByComponent(CSyrofenComponent* value)
        {
            pixdaNixComponent = value;
        }

		public unsafe static void SetReferenceByComponent(CMouseMoveBase* value)
		{
			psRefClass = value;
		}

		protected void Dispose([System.Runtime.InteropServices.MarshalAs(
				System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
		}

		public virtual void Dispose()
		{
			GC.SuppressFinalize(this);
		}
		public void FinalizeMouseMoveHandler()
		{
			GC.SuppressFinalize(this);
		}

	};
}
