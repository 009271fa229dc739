/*
 * Checks the set-up screen through commands passed to the start program: what boot shows, how
 * names, grid kinds and difficulties reach the Player objects, the refusal of two humans, and how
 * each kind of match begins. show prints the current scene, its visible buttons and its dropdowns,
 * and the tests match that text.
 */
using System.Linq;
using Assets.Scripts.Game_Logic.Utils;
using Assets.Scripts.Grids;
using Assets.Scripts.Vehicles;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests : Session
    {
        [Fact]
        public void bootHandsOnToTheSetUpScreen()
        {
            string shown = run("show");

            Assert.Contains("scene MainMenu", shown);
            Assert.Contains("buttons: Start, Exit", shown);
            Assert.Contains("dropdown Player2Difficulty: Human", shown);
            // The _Application object is created by boot.
            Assert.NotNull(GameObject.Find("_Application"));
        }

        [Fact]
        public void setUpStoresNamesKindsAndDifficultiesOnThePlayers()
        {
            // Typing player 2's name with no text sets it back to the default "Player 2".
            run("type Player1Name Alice", "type Player2Name Bob", "type Player2Name",
                "choose Player1Type 3D Underwater", "choose Player2Difficulty AI Cheating");

            Assert.Equal("Alice", player(1).name);
            Assert.Equal("Player 2", player(2).name);
            Assert.Equal(GridType.Type._3D_UNDERWATER, player(1).gridType);
            // Player 2's type was never chosen, so it keeps 2D land. Player 1's difficulty was
            // never chosen, so it stays human.
            Assert.Equal(GridType.Type._2D_LAND, player(2).gridType);
            Assert.Equal(GameDifficulty.Difficulty.HUMAN, player(1).difficulty);
            Assert.Equal(GameDifficulty.Difficulty.AI_CHEATING, player(2).difficulty);
        }

        [Fact]
        public void twoHumansAreRefused()
        {
            // Both players default to human, so Start prints the exception message and the screen
            // stays on MainMenu.
            string said = run("click Start", "show");

            Assert.Contains("ArgumentException: At least one of players must be an AI, aborting game start!", said);
            Assert.Contains("scene MainMenu", said);
            Assert.Contains("buttons: Start, Exit", said);
        }

        [Fact]
        public void aHumanAgainstAnAiGetsHisGridLeftAndTheHiddenAiFleetRight()
        {
            // StartResume is not visible in a human's set-up, so the click is refused and the game
            // does not start.
            string shown = run("choose Player1Type 2D Water", "choose Player2Type 3D Air", "choose Player2Difficulty AI Easy", "click Start", "click StartResume", "show");

            Assert.Contains("No visible Button named StartResume", shown);
            Assert.DoesNotContain("Game started!", shown);
            Assert.Contains("buttons: Reset, Randomize, Confirm", shown);
            AbstractGrid human = player(1).grid, ai = player(2).grid;
            Assert.IsType<Grid2D>(human);
            Assert.IsType<Grid3D>(ai);
            // The human's grid lies left of the origin and the AI's lies right.
            Assert.True(human.transform.position.x < 0 && ai.transform.position.x > 0);
            Assert.Equal(10, human.placer.unsetVehicles.Count);
            // The AI's fleet is already placed when set-up opens: 20 tiles are OCCUPIED in game
            // state and every part renderer is disabled.
            Assert.Empty(ai.placer.unsetVehicles);
            Assert.Equal(20, ai.tiles.Count(t => t.gameState == TileStateGame.State.OCCUPIED));
            Assert.All(ai.vehicles.SelectMany(v => v.parts), p => Assert.False(p.GetComponent<MeshRenderer>().enabled));
        }

        [Fact]
        public void twoAisGetTheMenuAndVisibleFleets()
        {
            // With two AIs there is no placing step. The menu is shown and time is stopped.
            string shown = run("choose Player1Difficulty AI Medium", "choose Player2Difficulty AI Hard", "click Start", "show");

            Assert.Contains("buttons: StartResume, Exit", shown);
            Assert.Equal(20, player(1).grid.tiles.Count(t => t.gameState == TileStateGame.State.OCCUPIED));
            // The count of '#' characters in show's output is twice the 20 parts of one fleet.
            Assert.Equal(20, shown.Count(c => c == '#') / 2);
            Assert.Equal(0, Time.timeScale);
        }
    }
}
