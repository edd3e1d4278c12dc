using System.Collections;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// Keeps the progress forms that are open, so the code that started a piece of work can close
	/// them all when the work ends, however it ends.
	/// </summary>
	public sealed class FormManager
	{
		private static FormManager s_current;

		private readonly ArrayList m_forms = new ArrayList();

		private FormManager()
		{
		}

		public static FormManager Current
		{
			get
			{
				if (s_current == null)
				{
					s_current = new FormManager();
				}

				return s_current;
			}
		}

		/// <summary>
		/// The number of forms still open.
		/// </summary>
		public int Count
		{
			get { return m_forms.Count; }
		}

		public void Add(Form aform)
		{
			if (!m_forms.Contains(aform))
			{
				m_forms.Add(aform);
				aform.Disposed += delegate { m_forms.Remove(aform); };
			}
		}

		public void Remove(Form aform)
		{
			m_forms.Remove(aform);
		}

		/// <summary>
		/// Closes every form that is still open and forgets it.
		/// </summary>
		public void CloseAll()
		{
			foreach (Form form in (ArrayList)m_forms.Clone())
			{
				if (!form.IsDisposed)
				{
					form.Close();
				}
			}

			m_forms.Clear();
		}
	}
}
