// Stand-in for the BaseGameData library: the scripts import the namespace but call nothing in it,
// so it holds only this placeholder.
namespace BaseGameData
{
	internal static class Placeholder
	{
	}
}
