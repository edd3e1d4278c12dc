/*
 * Counts references to an object and calls the subclass's ReleaseResources when the count drops to
 * zero, so cleanup happens on the last release.
 */
namespace Syrofen.GraphicsLibrary.Support
{
	public abstract class ReferenceCountedBase : IReferenceCounted
	{
		private uint m_referenceCount;

		protected abstract void ReleaseResources();

		public ReferenceCountedBase()
		{
			m_referenceCount = 1u;
		}

		public virtual uint AddReference()
		{
			m_referenceCount = m_referenceCount + 1u;
			return m_referenceCount;
		}

		/// <summary>
		/// Example: a new object starts at 1, AddReference makes it 2, and two releases bring it to
		/// 0, calling ReleaseResources once. Further calls return 0 and do nothing.
		/// </summary>
		public virtual uint ReleaseReference()
		{
			if (m_referenceCount > 0u)
			{
				m_referenceCount = m_referenceCount - 1u;
				if (m_referenceCount == 0u)
					ReleaseResources();
			}
			return m_referenceCount;
		}

		public virtual uint GetCurrentReferenceCount()
		{
			return m_referenceCount;
		}

		public virtual void ReleaseAllReferences()
		{
			if (m_referenceCount > 0u)
			{
				m_referenceCount = 0u;
				ReleaseResources();
			}
		}
	}
}
