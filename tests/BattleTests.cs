/*
 * Plays whole games through the text commands given to run and checks the results read back from
 * players, grids, tiles and the shown text. One test lets two AIs play until a fleet is sunk. It
 * checks whose turn each shot fell in, the missile's arc and the final screen. Others pick a floor
 * and shoot as a human, check that Restart and MainMenu keep the players' set-up, and check that
 * the random picker's hunt follows its hits.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Game_Logic.Utils;
using Assets.Scripts.Grids;
using Assets.Scripts.Tiles;
using Assets.Scripts.Tiles.Picker;
using Assets.Scripts.Vehicles;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class BattleTests : Session
    {
        /// <summary>
        /// A tile counts as shot once its game state is HIT or MISSED, whoever fired.
        /// </summary>
        private static bool shot(AbstractTile tile)
        {
            return tile.gameState == TileStateGame.State.HIT || tile.gameState == TileStateGame.State.MISSED;
        }

        private static string turnText()
        {
            // The turn prompt that shots are compared against, in the form "Play, <name>!".
            return GameObject.Find("Turn").GetComponent<Text>().text;
        }

        [Theory]
        [InlineData("AI Easy", "2D Land", "AI Medium", "3D Air")]
        [InlineData("AI Hard", "3D Underwater", "AI Cheating", "2D Water")]
        public void twoAisPlayInTurnsUntilAFleetIsSunk(string difficulty1, string kind1, string difficulty2, string kind2)
        {
            run("type Player1Name Ann", "type Player2Name Ben", "choose Player1Difficulty " + difficulty1, "choose Player1Type " + kind1,
                "choose Player2Difficulty " + difficulty2, "choose Player2Type " + kind2, "click Start", "click StartResume");
            // The launcher's missile transform is sampled after every wait to measure its flight.
            Transform missile = Object.FindObjectOfType<MissileLauncher>().missile;
            var shots = new List<(string shooter, bool hit, string turn)>();
            var flight = new List<Vector3>();
            var shotTiles = new HashSet<AbstractTile>();
            float arc = 0;
            // Each step reads the prompt before it waits, so a shot found after the wait is paired
            // with the prompt shown when it was fired.
            string turn = turnText(), said = "";
            // At 0.1 s a step, the cap of 900 shots ends the loop if no one wins.
            while (!said.Contains("won!") && shots.Count < 900)
            {
                said += run("wait 0.1");
                // While the missile is active and away from (0, -50, 0) its position is recorded.
                // Once a flight of more than 8 samples ends, the arc is measured once: the middle
                // sample's height minus the mean of the first and last. For example, 0 at both
                // ends and 12 in the middle gives 12.
                if (missile.gameObject.activeSelf && missile.position != Vector3.down * 50) flight.Add(missile.position);
                else if (flight.Count > 8 && arc == 0) arc = flight[flight.Count / 2].y - (flight[0].y + flight[flight.Count - 1].y) / 2;
                for (int shooter = 1; shooter <= 2; shooter++)
                {
                    // Shooter 1 fires at player 2's grid and shooter 2 at player 1's. Add is false
                    // for tiles already seen, so only a newly shot tile is taken, and clearing the
                    // flight starts a fresh path.
                    AbstractTile newlyShot = player(3 - shooter).grid.tiles.FirstOrDefault(t => shot(t) && shotTiles.Add(t));
                    if (newlyShot != null)
                    {
                        shots.Add((player(shooter).name, newlyShot.gameState == TileStateGame.State.HIT, turn));
                        flight.Clear();
                    }
                }
                turn = turnText();
            }

            Assert.True(arc > 5, "the missile flies an arc");
            for (int i = 0; i < shots.Count; i++)
            {
                Assert.Equal("Play, " + shots[i].shooter + "!", shots[i].turn);
                // A shooter keeps the turn exactly when their previous shot hit.
                if (i > 0) Assert.Equal(shots[i - 1].hit, shots[i].shooter == shots[i - 1].shooter);
            }
            Player winner = player(1).hasLost() ? player(2) : player(1);
            Assert.Contains(winner.name + " won!", said);
            string shown = run("show");
            Assert.Contains("canvas InGameCanvas: " + winner.name + " won!", shown);
            Assert.Contains("buttons: MainMenu, Restart, Exit", shown);
            foreach (AbstractGrid grid in new[] { player(1).grid, player(2).grid })
            {
                foreach (Vehicle vehicle in grid.vehicles)
                {
                    // Integer percentage of parts not hit: 1 of 3 left gives 100 * 1 / 3 = 33,
                    // shown as " : 33%".
                    int left = vehicle.parts.Count(p => p.lastProperTile.gameState != TileStateGame.State.HIT);
                    Assert.Equal(left == 0, vehicle.isDestroyed);
                    Assert.Contains(" : " + 100 * left / vehicle.parts.Length + "%", shown);
                    Assert.All(vehicle.parts.Where(p => p.lastProperTile.gameState == TileStateGame.State.HIT),
                        p => Assert.StartsWith("broken", p.GetComponent<MeshFilter>().mesh.name));
                }
            }
            Assert.All(winner.opponent.grid.vehicles, v => Assert.True(v.isDestroyed));
        }

        [Fact]
        public void theHumanPicksAFloorAndShootsAndTheAiAnswers()
        {
            run("choose Player2Type 3D Air", "choose Player2Difficulty AI Easy", "click Start", "click Randomize", "click Confirm", "wait 0.5");
            Grid3D aiGrid = (Grid3D) player(2).grid;
            AbstractTile3D target = aiGrid.tiles.Cast<AbstractTile3D>().First(t => t.yCoord == 3 && t.gameState == TileStateGame.State.EMPTY);
            // The target's world x and z serve as the screen point, matching the stub camera that
            // looks straight down.
            string mouse = "mouse " + target.transform.position.x + " " + target.transform.position.z;

            run(mouse, "key Mouse0", "wait 3");
            // The first click at the target's position does not shoot it. After one scroll, floor
            // 2 is hidden and the click marks the empty target as missed.
            Assert.False(shot(target));

            run("scroll -1", "wait 1", mouse, "key Mouse0", "wait 3");
            Assert.False(aiGrid.floors[2].activeSelf);
            Assert.Equal(TileStateGame.State.MISSED, target.gameState);
            run("wait 3");
            Assert.Contains(player(1).grid.tiles, shot);
        }

        [Fact]
        public void restartReplaysTheSetUpAndMainMenuKeepsThePlayers()
        {
            run("choose Player1Difficulty AI Easy", "choose Player2Type 3D Underwater", "choose Player2Difficulty AI Hard", "click Start", "click StartResume", "wait 4");
            Player first = player(1);

            // Restart returns to the set-up screen with player 2's grid type and difficulty kept
            // and the grid unshot.
            string shown = run("key Escape", "wait 1", "click Restart", "show");
            Assert.Contains("buttons: StartResume, Exit", shown);
            Assert.IsType<Grid3D>(player(2).grid);
            Assert.Equal(GameDifficulty.Difficulty.AI_HARD, player(2).difficulty);
            Assert.DoesNotContain(player(2).grid.tiles, shot);

            shown = run("click StartResume", "wait 1", "key Escape", "wait 1", "click MainMenu", "show");
            Assert.Contains("scene MainMenu", shown);
            Assert.Contains("buttons: Start, Exit", shown);
            Assert.Same(first, player(1));
        }

        [Fact]
        public void theHuntShootsBesideItsHitsAlongTheirLineAndNeverBesideASunkVehicle()
        {
            run("choose Player1Difficulty AI Easy", "choose Player2Difficulty AI Easy", "click Start", "wait 0.1");
            AbstractGrid grid = player(2).grid;
            // A picker of its own is aimed at player 2's grid, and each tile it picks is fired by
            // player 1 until no vehicle is left.
            RandomTilePicker picker = new GameObject("picker").AddComponent<RandomTilePicker>();
            picker.setOpponentGrid(grid);
            var hits = new List<AbstractTile>();
            var besideSunk = new HashSet<AbstractTile>();
            while (grid.hasVehiclesLeft())
            {
                AbstractTile tile = picker.pickTile();
                Assert.DoesNotContain(tile, besideSunk);
                // Once there is a hit, every pick must neighbour one of the open hits.
                if (hits.Count > 0) Assert.Contains(hits, hit => hit.GetNeighbours().Contains(tile));
                // Two hits fix the line: if they share x, the pick keeps that x, otherwise it
                // keeps the first hit's z.
                if (hits.Count > 1) Assert.True(hits[0].xCoord == hits[1].xCoord ? tile.xCoord == hits[0].xCoord : tile.zCoord == hits[0].zCoord);
                // A miss leaves the open hits as they are.
                if (!player(1).shoot(tile)) continue;
                Vehicle vehicle = tile.part.vehicle;
                hits.Add(tile);
                if (vehicle.isDestroyed)
                {
                    // When a vehicle sinks, the neighbours of all its parts are banned from later
                    // picks and the hunt starts over.
                    besideSunk.UnionWith(vehicle.parts.SelectMany(p => p.lastProperTile.GetNeighbours()));
                    hits.Clear();
                }
            }
        }
    }
}
