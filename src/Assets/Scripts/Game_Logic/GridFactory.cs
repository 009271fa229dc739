/*
 * Maps a grid type to the prefab assigned for it in the inspector; the serialized fields share
 * their names with the enum members they serve.
 */
using System;
using Assets.Scripts.Game_Logic.Utils;
using UnityEngine;

namespace Assets.Scripts.Game_Logic
{
	using Assets.Scripts.Grids;

	public class GridFactory : MonoBehaviour
	{
        [SerializeField] private GameObject _2D_LAND;
        [SerializeField] private GameObject _2D_WATER;
        [SerializeField] private GameObject _3D_AIR;
        [SerializeField] private GameObject _3D_UNDERWATER;

		public GameObject getPrefab(GridType.Type type)
		{
			switch (type)
			{
				case GridType.Type._2D_LAND:
					return _2D_LAND;
                case GridType.Type._2D_WATER:
					return _2D_WATER;
                case GridType.Type._3D_AIR:
					return _3D_AIR;
                case GridType.Type._3D_UNDERWATER:
					return _3D_UNDERWATER;
				// NONE and any other unlisted value throw ArgumentException rather than returning
				// null.
				default:
					throw new ArgumentException("can not instantiate Prefab for " + type);
			}
		}
	}
}
