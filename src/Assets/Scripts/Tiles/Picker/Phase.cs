/*
 * Internal enum with two stages, SEARCHING and FOUND.
 */
namespace Assets.Scripts.Tiles.Picker
{
	enum Phase{
		SEARCHING,
		FOUND
	}
}
