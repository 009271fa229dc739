/*
 * Plays the game through text commands passed to the start program by run, as a user would move
 * the mouse, press keys and click buttons, then inspects the scene for the outcome. Most tests
 * first choose an easy AI for player 2 and click Start, because two humans are refused, and then
 * wait briefly so the grids exist before they are read. The at helper turns a world position into
 * a mouse command, and colour reads the placement tint of a vehicle. The tests cover manual
 * placement, floors of 3D grids, the set-up buttons, pausing, exit, the cheat code, the camera and
 * the water effects.
 */
using System.Linq;
using Assets.Scripts.Grids;
using Assets.Scripts.Tiles;
using Assets.Scripts.Vehicles;
using Play;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

namespace Tests
{
    public class PlacingTests : Session
    {
        private static string at(Vector3 position)
        {
            // The y coordinate is dropped because the mouse command takes only a ground position.
            return "mouse " + position.x + " " + position.z;
        }

        private static Color colour(Vehicle vehicle)
        {
            // The tint is read from the first part's material. Tests compare only the green
            // channel, which is enough to tell the red tint from the green one.
            return vehicle.parts[0].GetComponent<MeshRenderer>().material.color;
        }

        [Fact]
        public void theHumanPicksUpAVehiclePlacesItTurnsItAndPutsItDown()
        {
            run("choose Player2Difficulty AI Easy", "click Start", "wait 0.1");
            AbstractGrid grid = player(1).grid;
            Vehicle carrier = grid.vehicles.First(v => v.parts.Length == 4);
            AbstractTile corner = grid.tiles.First(t => t.xCoord == 0 && t.zCoord == 0);
            AbstractTile edge = grid.tiles.First(t => t.xCoord == 8 && t.zCoord == 0);

            // Clicking on the carrier picks it up. Moving to (8, 0) tries it where four parts do
            // not fit in its starting direction, so it stays unset and is tinted red.
            run(at(carrier.transform.position), "key Mouse0", at(edge.transform.position), "wait 0.2");
            Assert.Contains(carrier, grid.placer.unsetVehicles);
            Assert.Equal(Color.red.g, colour(carrier).g);

            // R turns the selected vehicle to FRONT. Along z from (8, 0) it fits, so it counts as
            // placed and turns green without another click.
            run("key R", "wait 0.2");
            Assert.Equal(ObjectDirection.Direction.FRONT, carrier.direction);
            Assert.DoesNotContain(carrier, grid.placer.unsetVehicles);
            Assert.Equal(Color.green.g, colour(carrier).g);

            // Clicking at the corner puts the vehicle down and clears the selection. Facing FRONT
            // from (0, 0), its fourth part lands on (0, 3).
            run(at(corner.transform.position), "key Mouse0");
            Assert.Null(grid.placer.selectedVehicle);
            Assert.Same(corner, carrier.parts[0].lastProperTile);
            Assert.Equal(corner.transform.position, carrier.transform.position);
            Assert.Equal(TileStatePlacing.State.OCCUPIED, grid.tiles.First(t => t.xCoord == 0 && t.zCoord == 3).placingState);
        }

        [Fact]
        public void onA3DGridTheWheelPicksTheFloorToPlaceOn()
        {
            // A 3D air grid for the human makes the floors part of placing.
            run("choose Player1Type 3D Air", "choose Player2Difficulty AI Easy", "click Start", "wait 0.1");
            Grid3D grid = (Grid3D) player(1).grid;
            Vehicle scout = grid.vehicles.First(v => v.parts.Length == 1);
            AbstractTile3D tile = grid.tiles.Cast<AbstractTile3D>().First(t => t.xCoord == 5 && t.zCoord == 5 && t.yCoord == 2);

            // After two wheel steps down, each given a second, floor 3 is hidden. Clicking the (5,
            // 5) tile on floor 2 then places the one-part scout there and makes it a child of that
            // floor.
            run("scroll -1", "wait 1", "scroll -1", "wait 1", at(scout.transform.position), "key Mouse0", at(tile.transform.position), "key Mouse0");

            Assert.False(grid.floors[3].activeSelf);
            Assert.Same(tile, scout.parts[0].lastProperTile);
            Assert.Same(grid.floors[2].transform, scout.transform.parent);
        }

        [Fact]
        public void theCanvasResetsRandomizesAndConfirmsOnlyAFullFleet()
        {
            run("choose Player2Difficulty AI Easy", "click Start", "wait 0.1");
            AbstractGrid grid = player(1).grid;
            Vehicle carrier = grid.vehicles.First(v => v.parts.Length == 4);
            Vector3 beside = carrier.transform.position;
            // The carrier is moved from its start to the first tile, so one vehicle is placed by
            // hand and the others stay unset.
            run(at(beside), "key Mouse0", at(grid.tiles[0].transform.position), "key Mouse0");

            // Confirm is refused while vehicles remain, and the message names the unplaced ones.
            string said = run("click Confirm");
            Assert.Contains("Place all your vehicles first, please. Remaining: Cruiser, Cruiser, Destroyer", said);
            Assert.DoesNotContain("Game started!", said);

            // Randomize places all remaining vehicles and leaves the hand-placed carrier where it
            // is.
            run("click Randomize");
            Assert.Empty(grid.placer.unsetVehicles);
            Assert.Same(grid.tiles[0], carrier.parts[0].lastProperTile);

            // Reset sets all 10 vehicles back to unset, returns the carrier to its starting
            // position and empties every tile.
            run("click Reset");
            Assert.Equal(10, grid.placer.unsetVehicles.Count);
            Assert.Equal(beside, carrier.transform.position);
            Assert.All(grid.tiles, t => Assert.Equal(TileStatePlacing.State.EMPTY, t.placingState));

            run("click Randomize");
            AbstractTile first = carrier.parts[0].lastProperTile;
            // Randomize on a full board places everything again, so the carrier's first tile
            // changes.
            run("click Randomize");
            Assert.Empty(grid.placer.unsetVehicles);
            Assert.NotSame(first, carrier.parts[0].lastProperTile);
            // 20 occupied tiles matches the total part count of the 10 vehicles.
            Assert.Equal(20, grid.tiles.Count(t => t.placingState == TileStatePlacing.State.OCCUPIED));

            Assert.Contains("Game started!", run("click Confirm"));
        }

        [Fact]
        public void escapePausesAndResumesTheMatch()
        {
            // The match must be running for Escape to open the pause menu.
            run("choose Player2Difficulty AI Easy", "click Start", "click Randomize", "click Confirm");
            ColorCorrectionCurves colours = Camera.main.GetComponent<ColorCorrectionCurves>();

            // Escape shows the pause menu, slows time almost to a stop and halves the saturation
            // of the camera's ColorCorrectionCurves. The one-second wait lets the change finish.
            Assert.Contains("buttons: MainMenu, Restart, StartResume, Exit", run("key Escape", "wait 1", "show"));
            Assert.True(Time.timeScale < 0.05f);
            Assert.Equal(0.5f, colours.saturation, 2);

            // A second Escape hides the menu buttons and restores full time and saturation.
            Assert.Contains("buttons: \n", run("key Escape", "wait 1", "show"));
            Assert.Equal(1, Time.timeScale, 2);
            Assert.Equal(1, colours.saturation, 2);

            // StartResume in the pause menu resumes the match the same way Escape does.
            Assert.Contains("buttons: \n", run("key Escape", "wait 1", "click StartResume", "wait 1", "show"));
            Assert.Equal(1, Time.timeScale, 2);
        }

        [Fact]
        public void exitEndsTheProgramFromTheSetUpAndFromTheMenu()
        {
            Assert.Contains("Shutting down, bye :(", run("click Exit"));
            Assert.True(Engine.quit);

            // Booting again gives a fresh start for the second path, which exits from the pause
            // menu of a running match.
            Play.Program.boot();
            run("choose Player2Difficulty AI Easy", "click Start", "click Randomize", "click Confirm", "key Escape", "wait 1", "click Exit");
            Assert.True(Engine.quit);
        }

        [Fact]
        public void theCheatCodeShowsAndHidesTheAiFleet()
        {
            run("choose Player2Difficulty AI Easy", "click Start", "click Randomize", "click Confirm");
            // Collects the renderer of every AI part. These renderers start disabled, which hides
            // the fleet.
            MeshRenderer[] aiParts = player(2).grid.vehicles.SelectMany(v => v.parts).Select(p => p.GetComponent<MeshRenderer>()).ToArray();

            // Typing i, d, d, q, d turns the renderers on.
            run("key i", "key d", "key d", "key q", "key d");
            Assert.All(aiParts, r => Assert.True(r.enabled));

            // The x in the middle breaks the sequence, so nothing toggles and the fleet stays
            // visible.
            run("key i", "key d", "key x", "key d", "key q", "key d");
            Assert.All(aiParts, r => Assert.True(r.enabled));

            // The correct sequence entered again hides the fleet.
            run("key i", "key d", "key d", "key q", "key d");
            Assert.All(aiParts, r => Assert.False(r.enabled));
        }

        [Fact]
        public void theCameraFollowsItsTargetAndDivesWithTheUnderwaterGrid()
        {
            // The underwater grid for player 2 is what the camera later dives to.
            run("choose Player1Type 2D Water", "choose Player2Type 3D Underwater", "choose Player2Difficulty AI Easy", "click Start", "wait 0.1");
            CameraController controller = Camera.main.GetComponent<CameraController>();
            Assert.Same(player(1).grid.transform, controller.target);
            // The camera sits at its target's position plus the offset, and fog stays off above
            // water.
            Assert.Equal(controller.target.position + controller.offset, Camera.main.transform.position);
            Assert.False(RenderSettings.fog);

            // Once the match starts, the camera's target becomes player 2's grid and it drops
            // below y 0. There the fog is on and coloured with CameraDepth's underwaterColor.
            run("click Randomize", "click Confirm", "wait 0.5");
            Assert.Same(player(2).grid.transform, controller.target);
            Assert.True(Camera.main.transform.position.y < 0);
            Assert.True(RenderSettings.fog);
            Assert.Equal(Camera.main.GetComponent<CameraDepth>().underwaterColor, RenderSettings.fogColor);

            // Setting the target back by hand shows that the fog follows the target and turns off
            // within half a second.
            controller.target = player(1).grid.transform;
            run("wait 0.5");
            Assert.False(RenderSettings.fog);

            controller.target = player(2).grid.transform;
            // Restart from the pause menu leaves the fog off even though the camera was
            // underwater.
            run("wait 0.5", "key Escape", "wait 1", "click Restart", "wait 0.5");
            Assert.False(RenderSettings.fog);
        }

        [Fact]
        public void waterVehiclesFloatCausticsCycleAndRenderOrdersAreSet()
        {
            run("choose Player1Type 2D Water", "choose Player2Type 2D Water", "choose Player2Difficulty AI Easy", "click Start", "wait 0.1");
            Vehicle vehicle = player(1).grid.vehicles[0];
            Material caustics = GameObject.Find("Caustics").GetComponent<Projector>().material;
            // The top of the water collider is the surface height that vehicles float at.
            float surface = GameObject.Find("Water").GetComponent<Collider>().bounds.max.y;

            // A vehicle sunk 3 units is pushed back up to that surface.
            vehicle.transform.position += Vector3.down * 3;
            var frames = new System.Collections.Generic.HashSet<Texture>();
            // Each short wait samples the caustic projector's texture. Exactly 3 distinct textures
            // in 4 samples shows the texture changes over time.
            for (int i = 0; i < 4; i++)
            {
                run("wait 0.01");
                frames.Add(caustics.GetTexture("_ShadowTex"));
            }

            Assert.Equal(surface, vehicle.transform.position.y, 3);
            Assert.Equal(3, frames.Count);
            // The water renders at sorting order 1 and the particles at 3.
            Assert.Equal(1, GameObject.Find("Water").GetComponent<Renderer>().sortingOrder);
            Assert.Equal(3, GameObject.Find("Particles").GetComponent<Renderer>().sortingOrder);

            // water a unit higher under the front of a scout left of the origin, and under the right of one right of it
            Vehicle left = player(1).grid.vehicles.First(v => v.parts.Length == 1);
            Vehicle right = player(2).grid.vehicles.First(v => v.parts.Length == 1);
            // Each box sits 1.25 units from a scout's centre: ahead of player 1's scout, and to
            // the right of player 2's.
            foreach (Vector3 raised in new[] { left.transform.position + left.transform.forward * 1.25f, right.transform.position + right.transform.right * 1.25f })
            {
                GameObject wave = new GameObject("Wave") { layer = Scenes.waterLayer };
                wave.transform.position = new Vector3(raised.x, 0.5f, raised.z);
                // The box is on the water layer, 3 wide and 1 high, and centred at y 0.5, so its
                // top is at y 1.
                wave.AddComponent<BoxCollider>().size = new Vector3(3, 1, 3);
            }
            // After three seconds each scout is tilted toward the raised water, with its forward
            // or right axis pointing upward.
            run("wait 3");
            Assert.True(left.transform.forward.y > 0.1f);
            Assert.True(right.transform.right.y > 0.1f);
        }
    }
}
