/*
 * Holds one player's setup and runs its turn of shots against the opponent. The shoot coroutine
 * repeats while the opponent still has vehicles and the last shot hit. Each round it gets a tile
 * from the tile picker, marks it red, flies a missile to it and then resolves the shot with
 * shoot(tile). hasLost and isHuman read the grid and the difficulty.
 */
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
    /// <summary>
    /// As a field named name, it hides the inherited Object.name, so writes through a Player
    /// reference change this string, not the GameObject's name.
    /// </summary>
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

            if (tilePicker is ManualTilePicker manualTilePicker)
            {
                // A manual picker waits for the user's choice inside its own coroutine; the chosen
                // tile is read afterwards from its tile field.
                yield return StartCoroutine(manualTilePicker.pickTileCoroutine());
                tileToShoot = manualTilePicker.tile;

            }
            else
            {
                tileToShoot = tilePicker.pickTile();
            }

            if (tileToShoot is Tile2D_Water waterTile)
            {
                waterTile.spriteObject.color = Color.red;
                waterTile.spriteObject.sprite = waterTile.sprite_occupied;
            }
            else if (tileToShoot is Tile3D_Underwater underwaterTile)
            {
                underwaterTile.spriteObjectBack.color = Color.red;
                underwaterTile.spriteObjectFront.color = Color.red;
                underwaterTile.spriteObjectTop.color = Color.red;
                underwaterTile.spriteObjectBottom.color = Color.red;
                underwaterTile.spriteObjectLeft.color = Color.red;
                underwaterTile.spriteObjectRight.color = Color.red;

                underwaterTile.spriteObjectBack.sprite = underwaterTile.sprite_occupied;
                underwaterTile.spriteObjectFront.sprite = underwaterTile.sprite_occupied;
                underwaterTile.spriteObjectTop.sprite = underwaterTile.sprite_occupied;
                underwaterTile.spriteObjectBottom.sprite = underwaterTile.sprite_occupied;
                underwaterTile.spriteObjectLeft.sprite = underwaterTile.sprite_occupied;
                underwaterTile.spriteObjectRight.sprite = underwaterTile.sprite_occupied;
            }

			// The default launch point is 20 units above this player's grid; against an AI
			// opponent it is instead a random unshot vehicle of this player's grid.
			Vector3 missileSource = grid.gameObject.transform.position + (Vector3.up * 20f);
			Vector3 missileTarget = tileToShoot.gameObject.transform.position;
            
			if (!opponent.isHuman())
			{
				missileSource = grid.GetRandomUnshotVehicle().gameObject.transform.position;
			}

			missileLauncher.setPoints(missileSource, missileTarget);
            // Arc size is drawn from [15, 25) and the value passed to fire from [1.5, 2.5), using
            // this player's own Random.
            missileLauncher.arcSize = (float)(random.NextDouble() * 10 + 15);
            
            yield return missileLauncher.fire((float) (random.NextDouble() + 1.5f));

            // check if we got it
            missed = !shoot(tileToShoot);
        }
    }

    public bool shoot(AbstractTile tileToShoot)
    {
        // EMPTY becomes MISSED and OCCUPIED becomes HIT. Any other state, such as a tile already
        // shot, is left alone and counts as a miss, which ends the turn loop.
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
