/*
 * Hands out the canvas's custom mouse cursors through one shared instance. Each cursor is loaded
 * from an embedded resource the first time it is requested, and that same Cursor object is
 * returned on every later call.
 */
using System.Windows.Forms;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Resources.Cursors {
	public sealed class CanvasCursorManager {

		#region Singleton Constructor

		private static CanvasCursorManager m_instance;

		/// <summary>
		/// Builds the instance on first read; the constructor is private, so this getter is the
		/// only way to obtain one.
		/// </summary>
		public static CanvasCursorManager Current {
			get {
				if (m_instance == null){
					m_instance = new CanvasCursorManager();
				}
				return m_instance;
			}
		}
		private CanvasCursorManager() {
		}

		#endregion


		/// <summary>
		/// Each field stays null until its property is first read, then keeps the loaded cursor for
		/// the life of the instance.
		/// </summary>
		Cursor m_zoomInCursor;
		Cursor m_zoomOutCursor;
		Cursor m_crossCursor;
		Cursor m_grabHandCursor;
		Cursor m_lineCursor;
		Cursor m_borderCursor;
		Cursor m_textCursor;

		public Cursor ZoomIn {
			get {
				if (m_zoomInCursor == null) {
					// Cursor(Type, string) finds the named resource in the assembly of the given
					// type and under that type's namespace, so each .cur file must be embedded
					// there.
					m_zoomInCursor = new Cursor(this.GetType(), "ZoomIn.cur");
				}
				return m_zoomInCursor;
			}
		}

		public Cursor ZoomOut {
			get {
				if (m_zoomOutCursor == null) {
					m_zoomOutCursor = new Cursor(this.GetType(), "ZoomOut.cur");
				}
				return m_zoomOutCursor;
			}
		}

		public Cursor Cross {
			get {
				if (m_crossCursor == null) {
					m_crossCursor = new Cursor(this.GetType(), "Cross.cur");
				}
				return m_crossCursor;
			}
		}

		public Cursor GrabHand {
			get {
				if (m_grabHandCursor == null) {
					m_grabHandCursor = new Cursor(this.GetType(), "GrabHand.cur");
				}
				return m_grabHandCursor;
			}
		}

		public Cursor Line {
			get {
				if (m_lineCursor == null) {
					m_lineCursor = new Cursor(this.GetType(), "Line.cur");
				}
				return m_lineCursor;
			}
		}

		public Cursor Border {
			get {
				if (m_borderCursor == null) {
					m_borderCursor = new Cursor(this.GetType(), "Border.cur");
				}
				return m_borderCursor;
			}
		}

		/// <summary>
		/// Every caller gets the same cached object, so disposing it would break later reads.
		/// </summary>
		public Cursor Text {
			get {
				if (m_textCursor == null) {
					m_textCursor = new Cursor(this.GetType(), "Text.cur");
				}
				return m_textCursor;
			}
		}
	}
}
