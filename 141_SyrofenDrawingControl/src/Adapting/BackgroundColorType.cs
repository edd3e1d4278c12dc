/*
 * Lists six background color choices, from Black to Orange.
 */
namespace Syrofen.Drawing.Control.Adapting
{
	public enum BackgroundColorType
	{
		Black,
		Red, 
		Green,
		Blue, 
		Yellow,
		Orange
	}
}
