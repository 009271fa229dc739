/*
 * Internal enum with the two values HORIZONTAL and VERTICAL.
 */
namespace Assets.Scripts.Tiles.Picker
{
	enum Orientation{
		HORIZONTAL,
		VERTICAL
		
	}
}
