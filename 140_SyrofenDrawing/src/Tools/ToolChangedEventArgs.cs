namespace Syrofen.Drawing.Tools
{
}
