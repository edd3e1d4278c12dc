namespace Syrofen.Drawing
{
}
