/*
 * Automatic picker that aims straight at a vehicle part on 30 of every 100 searching shots.
 */
namespace Assets.Scripts.Tiles.Picker
{

    public class AllMightyTilePicker : AbstractAutomaticTilePicker
    {

        protected override int getCheatingFactor()
        {
            return 30;
        }

    }

}
