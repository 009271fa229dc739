/*
 * A two-dimensional grid that adds nothing to AbstractGrid's shared tile and vehicle handling.
 */
using Assets.Scripts.Tiles;
using UnityEngine;

namespace Assets.Scripts.Grids
{
    public class Grid2D : AbstractGrid
    {
    }
}
