using System;

using UnityEngine;
using Assets.Scripts;
using Assets.Scripts.Game_Logic.Utils;
using Assets.Scripts.Grids;
using Assets.Scripts.Grids.Placer;
using Assets.Scripts.Tiles;

using Assets.Scripts.Tiles.Picker;
using Random = System.Random;

public class Player : MonoBehaviour
{
    [SerializeField] public int playerNumber;
    [SerializeField] public string name;
    [SerializeField] public GridType.Type gridType;
    [SerializeField] public GameDifficulty.Difficulty difficulty;

    [SerializeField] public AbstractPlacer placer;
    [SerializeField] public Player opponent;

    private MissileLauncher missileLauncher;

    public AbstractGrid     grid;
    public AbstractTilePicker   tilePicker;
    Random random = new Random();

    public void Awake()
    {
        missileLauncher = FindObjectOfType<MissileLauncher>();
    }

    public bool isHuman()
    {
        return difficulty.Equals(GameDifficulty.Difficulty.HUMAN);
    }

    public System.Collections.IEnumerator shoot()
    {
        bool missed = false;

        while (opponent.grid.hasVehiclesLeft() && !missed)
        {
            AbstractTile tileToShoot;

            if (tilePicker is ManualTilePicker)
            {
                yield return StartCoroutine(((ManualTilePicker)tilePicker).pickTileCoroutine());
                tileToShoot = ((ManualTilePicker)tilePicker).tile;

            }
            else
            {
                tileToShoot = tilePicker.pickTile();
            }

            if (tileToShoot is Tile2D_Water)
            {
                ((Tile2D_Water)tileToShoot).spriteObject.color = Color.red;
                ((Tile2D_Water)tileToShoot).spriteObject.sprite = ((Tile2D_Water)tileToShoot).sprite_occupied;
            }
            else if (tileToShoot is Tile3D_Underwater)
            {
                ((Tile3D_Underwater)tileToShoot).spriteObjectBack.color = Color.red;
                ((Tile3D_Underwater)tileToShoot).spriteObjectFront.color = Color.red;
                ((Tile3D_Underwater)tileToShoot).spriteObjectTop.color = Color.red;
                ((Tile3D_Underwater)tileToShoot).spriteObjectBottom.color = Color.red;
                ((Tile3D_Underwater)tileToShoot).spriteObjectLeft.color = Color.red;
                ((Tile3D_Underwater)tileToShoot).spriteObjectRight.color = Color.red;

                ((Tile3D_Underwater)tileToShoot).spriteObjectBack.sprite = ((Tile3D_Underwater)tileToShoot).sprite_occupied;
                ((Tile3D_Underwater)tileToShoot).spriteObjectFront.sprite = ((Tile3D_Underwater)tileToShoot).sprite_occupied;
                ((Tile3D_Underwater)tileToShoot).spriteObjectTop.sprite = ((Tile3D_Underwater)tileToShoot).sprite_occupied;
                ((Tile3D_Underwater)tileToShoot).spriteObjectBottom.sprite = ((Tile3D_Underwater)tileToShoot).sprite_occupied;
                ((Tile3D_Underwater)tileToShoot).spriteObjectLeft.sprite = ((Tile3D_Underwater)tileToShoot).sprite_occupied;
                ((Tile3D_Underwater)tileToShoot).spriteObjectRight.sprite = ((Tile3D_Underwater)tileToShoot).sprite_occupied;
            }

			Vector3 missileSource = grid.gameObject.transform.position + (Vector3.up * 20f);
			Vector3 missileTarget = tileToShoot.gameObject.transform.position;
            
			if (!opponent.isHuman())
			{
				missileSource = grid.GetRandomUnshotVehicle().gameObject.transform.position;
			}

			missileLauncher.setPoints(missileSource, missileTarget);
            missileLauncher.arcSize = (float)(random.NextDouble() * 10 + 15);
            
            yield return missileLauncher.fire((float) (random.NextDouble() + 1.5f));

            // check if we got it
            missed = !shoot(tileToShoot);
        }
    }

    public bool shoot(AbstractTile tileToShoot)
    {
        if (tileToShoot.gameState.Equals(TileStateGame.State.EMPTY))
        {
            tileToShoot.setGameState(TileStateGame.State.MISSED);
            return false;
        }
        else if (tileToShoot.gameState.Equals(TileStateGame.State.OCCUPIED))
        {
            tileToShoot.setGameState(TileStateGame.State.HIT);
            return true;
        }
        return false;
    }

    public bool hasLost()
    {
        return !grid.hasVehiclesLeft();
    }
}
