namespace Syrofen.Drawing.Control
{
}
