/*
 * Holds one process-wide UI callback, set through SetUICallback and read through UICallback; it is
 * null until set, and each later set replaces it.
 */
namespace Syrofen.ModelBuilder
{
    public class HmModelBuilderUICallbackManager
    {
        private static IModelBuilderUICallback m_CallbackInstance = null;

        private HmModelBuilderUICallbackManager()
        {
        }

        public static void SetUICallback(IModelBuilderUICallback uiCallbackInstance)
        {
            m_CallbackInstance = uiCallbackInstance;
        }

        public static IModelBuilderUICallback UICallback
        {
            get
            {
                return m_CallbackInstance;
            }
        }
    }
}
