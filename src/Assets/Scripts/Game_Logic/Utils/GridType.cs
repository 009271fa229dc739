/*
 * Lists the grid kinds, each written with a leading underscore because C# names cannot start with
 * a digit, plus NONE.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Game_Logic.Utils
{
    public class GridType : MonoBehaviour
    {
        public enum Type
        {
            _2D_LAND,
            _2D_WATER,
            _3D_AIR,
            _3D_UNDERWATER,
            NONE
        }

        public static class Utils
        {
            public static String ToString(Type type)
            {
                switch (type)
                {
                    case Type.NONE:
                        return "NONE";
                }
                // Substring(1) drops that underscore, so _3D_AIR becomes 3D_AIR; NONE has no
                // underscore to drop, so it is returned whole.
                return type.ToString().Substring(1);
            }
        }
    }
}
