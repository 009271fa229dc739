/*
 * Hands out at most two Player objects, each created on first request and cached for later calls.
 * Each one lives on its own new GameObject, starting with grid type and difficulty NONE and an
 * AutomaticPlacer, so the real settings must be applied before RoundManager builds a grid or
 * picker for it.
 */
using System;
using Assets.Scripts.Game_Logic.Utils;
using UnityEngine;
public class PlayerFactory : MonoBehaviour
{
    private Player player1, player2;

    public Player getPlayer(int playerNumber)
    {
        // Only numbers 1 and 2 are valid; anything else throws ArgumentException.
        if (playerNumber < 1 || playerNumber > 2)
        {
            throw new ArgumentException("Unable to fecth player with number " + playerNumber);
        }

        if (playerNumber == 1)
        {
            return getPlayer1();
        }

        return getPlayer2();
    }

    private Player getPlayer1()
    {
        if (player1 == null)
        {
            player1 = createDummyPlayer(1);
        }

        return player1;
    }

    private Player getPlayer2()
    {
        if (player2 == null)
        {
            player2 = createDummyPlayer(2);
        }

        return player2;
    }

    private Player createDummyPlayer(int playerNumber)
    {
        GameObject go = new GameObject("[Player" + playerNumber + "]");
        Player player = go.AddComponent<Player>();

        player.gridType = GridType.Type.NONE;
        player.difficulty = GameDifficulty.Difficulty.NONE;
        player.placer = go.AddComponent<Assets.Scripts.Grids.Placer.AutomaticPlacer>();

        player.name = "Player" + playerNumber;
        // DontDestroyOnLoad on the component keeps its whole GameObject alive when a new scene is
        // loaded.
        DontDestroyOnLoad(player);

        return player;
    }
}
