// Stand-in for the Meltazo renderer (Meltazo.Incise.Graphics) that Incise's module1.cs names.
// Types only; the renderer cannot be had here.
namespace Meltazo.Incise.Graphics
{
	internal struct CRenderer { }
}
