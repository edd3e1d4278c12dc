using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.OpenGL
{
    /// <summary>
    /// Этот класс привязывает C# TextManager к библиотеке C++.
    /// Иногда, создание экземпляра TextManager .NET дает сбой в C++, когда OpenGL представляет графику 
    /// через контрол. Без создания TextManager, Model разработчик должен инициализировать TextManager 
    /// и организовать для него доступ в .NET объекте, который принимает и бросает на Control.Paint. Если 
    /// произошло 2 или более Paint-событий, то этот класс будет проще, если он статический,
    /// тогда класс будет иметь доступ к одному и тому же экземпляру.
    /// </summary>
    public class TextManagerCPP
    {
        public TextManagerCPP() { }
        /// <summary>
        /// Reads the process-wide TextManager.Current, so every instance and every paint handler
        /// sees the same text source.
        /// </summary>
        public static string TextManagerValue(string apstringKey, string[] apstringParams)
        {
            return TextManager.Current[apstringKey, apstringParams];
        }
        public static string TextManagerValue(string apstringKey)
        {
            // With no parameters given, an empty array is passed, not null.
            return TextManagerValue(apstringKey, new string[] { });
        }
    }
}
