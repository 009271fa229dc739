/*
 * Declares the keys for a player setting: name, difficulty or grid type.
 */
using UnityEngine;

namespace Assets.Scripts.Game_Logic.Utils
{
    public class GameVariable : MonoBehaviour
    {
        public enum Variable
        {
            NAME,
            DIFFICULTY,
            GRID_TYPE
        }
    }
}
