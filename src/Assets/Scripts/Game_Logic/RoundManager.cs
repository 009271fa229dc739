/*
 * Runs one round of a two-player grid game. On Start it fetches both players from the
 * PlayerFactory, builds and positions a grid for each, and lets each player's placer set its
 * vehicles; then it waits for startGame to be called. startGame finalizes both grids, gives each
 * player a tile picker aimed at the opponent's grid, and starts the computeTurns coroutine, which
 * alternates shots until one player has lost and then opens the menu. The playing flag, set by
 * startGame and cleared at game end or by killGame, gates all keyboard handling in Update: a typed
 * key sequence that shows or hides computer vehicles, and Escape to open or close the menu.
 * Opening and closing the menu fade camera saturation and Time.timeScale over unscaled time.
 */
using System.Collections;
using Assets.Scripts.Game_Logic;
using Assets.Scripts.Game_Logic.GUI.Handlers;
using Assets.Scripts.Game_Logic.Utils;
using Assets.Scripts.Grids;
using Assets.Scripts.Grids.Placer;
using Assets.Scripts.Tiles;
using Assets.Scripts.Tiles.Picker;
using Assets.Scripts.Vehicles;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

namespace Assets.Scripts.Game_Logic
{
    public class RoundManager : MonoBehaviour
    {
        [SerializeField]
        public Player player1 { get; private set; }
        [SerializeField]
        public Player player2 { get; private set; }

        private const string mainMenuScene = "MainMenu";
        private const string playGameScene = "PlayScene";

        /// <summary>
        /// True only between startGame and either the end of computeTurns or a killGame call;
        /// Update ignores all input while it is false.
        /// </summary>
        private bool playing = false;
        private GridFactory gridFactory;
        private PlayerFactory playerFactory;
        public MissileLauncher missileLauncher;
        private CameraController cameraController;

        private VehiclePlacerGUIHandler vehicleGuiHandler;
        private InGameGUIHandler inGameGUIHandler;
        private MenuGUIHandler menuGUIHandler;
        /// <summary>
        /// activePlayer is whoever is currently shooting; humanPlayer is the player whose placer is
        /// a ManualPlacer, or null when both players are computer-controlled.
        /// </summary>
        private Player activePlayer, humanPlayer;

        private bool cheating = false;

        /// <summary>
        /// Key names checked in order with Input.GetKeyDown; index counts how many of them have
        /// been typed in a row.
        /// </summary>
        string[] cheatCode = {"i", "d", "d", "q", "d"};
        int index = 0;

        private void Awake()
        {
            gridFactory = FindObjectOfType<GridFactory>();
            playerFactory = FindObjectOfType<PlayerFactory>();
            missileLauncher = FindObjectOfType<MissileLauncher>();
            vehicleGuiHandler = FindObjectOfType<VehiclePlacerGUIHandler>();
            inGameGUIHandler = FindObjectOfType<InGameGUIHandler>();
            menuGUIHandler = FindObjectOfType<MenuGUIHandler>();
        }

        private void Start()
        {
            initGame();
        }

        private void Update()
        {
            if (!playing)
                return;

            if (Input.anyKeyDown)
            {
                // A wrong key resets progress to zero and is not itself counted as a new start, so
                // typing i then i leaves index at 0.
                if (Input.GetKeyDown(cheatCode[index]))
                    index++;
                else
                    index = 0;
            }
            // After the fifth matching key the sequence restarts and cheating flips, so typing the
            // sequence a second time hides the vehicles again.
            if (index == cheatCode.Length)
            {
                index = 0;
                cheating = !cheating;

                // Only computer players' vehicles are affected, and only parts whose tile is still
                // in the OCCUPIED game state are shown or hidden; other parts keep their current
                // renderer state.
                if (!player1.difficulty.Equals(GameDifficulty.Difficulty.HUMAN))
                {
                    foreach (Vehicle vehicle in player1.grid.vehicles)
                    {
                        foreach (VehiclePart part in vehicle.parts)
                        {
                            if (part.currentTile.gameState.Equals(TileStateGame.State.OCCUPIED))
                            {
                                part.gameObject.GetComponent<MeshRenderer>().enabled = cheating;
                            }
                        }
                    }
                }

                if (!player2.difficulty.Equals(GameDifficulty.Difficulty.HUMAN))
                {
                    foreach (Vehicle vehicle in player2.grid.vehicles)
                    {
                        foreach (VehiclePart part in vehicle.parts)
                        {
                            if (part.currentTile.gameState.Equals(TileStateGame.State.OCCUPIED))
                            {
                                part.gameObject.GetComponent<MeshRenderer>().enabled = cheating;
                            }
                        }
                    }
                }
            }

            // Escape opens the menu when it is hidden and closes it otherwise, each over half a
            // second.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!menuGUIHandler.getVisibility())
                    StartCoroutine(openMenu(0.5f));
                else
                    StartCoroutine(closeMenu(0.5f));
            }
        }

        public void toggleMenu()
        {
            menuGUIHandler.toggleVisibility();
        }

        /// <summary>
        /// Unscaled time drives the fade because timeScale itself is being lowered toward 0.01, and
        /// scaled time would slow the fade along with the game. passedtime grows by frame time
        /// divided by duration: for example, a 0.1 s frame with time 0.5 adds 0.2, and Lerp clamps
        /// the value at 1.
        /// </summary>
        IEnumerator openMenu(float time)
        {
            float startTime = Time.unscaledTime;

            float passedtime = 0.0f;

            menuGUIHandler.setVisibility(true);

            while (Time.unscaledTime < startTime + time)
            {
                passedtime += Time.unscaledDeltaTime / time;
                Camera.main.GetComponent<ColorCorrectionCurves>().saturation = Mathf.Lerp(1, 0.5f, passedtime);
                Time.timeScale = Mathf.Lerp(1, 0.01f, passedtime);

                yield return null;
            }

            // The last frame can leave passedtime just under 1, so the end values are set exactly
            // here. timeScale stays at 0.01 rather than 0, so the game keeps moving very slowly
            // behind the menu.
            Camera.main.GetComponent<ColorCorrectionCurves>().saturation = 0.5f;
            Time.timeScale = 0.01f;
        }

        /// <summary>
        /// Mirrors openMenu: it hides the menu at once, then brings saturation and timeScale back
        /// from 0.5 and 0.01 to 1.
        /// </summary>
        public IEnumerator closeMenu(float time)
        {
            float startTime = Time.unscaledTime;

            float passedtime = 0.0f;

            menuGUIHandler.setVisibility(false);

            while (Time.unscaledTime < startTime + time)
            {
                passedtime += Time.unscaledDeltaTime / time;
                Camera.main.GetComponent<ColorCorrectionCurves>().saturation = Mathf.Lerp(0.5f, 1, passedtime);
                Time.timeScale = Mathf.Lerp(0.01f, 1, passedtime);

                yield return null;
            }

            Camera.main.GetComponent<ColorCorrectionCurves>().saturation = 1;
            Time.timeScale = 1;
        }

        private void initGame()
        {
            cameraController = Camera.main.GetComponent<CameraController>();

            player1 = playerFactory.getPlayer(1);
            player2 = playerFactory.getPlayer(2);
            // The opponent links are later used by swapActivePlayer to point the camera at the
            // grid being shot.
            player1.opponent = player2;
            player2.opponent = player1;
            player1.playerNumber = 1;
            player2.playerNumber = 2;

            // The exact type is compared, so only a ManualPlacer itself marks a human; if both
            // players use one, player2 ends up as humanPlayer.
            if (player1.placer.GetType() == typeof (ManualPlacer))
                humanPlayer = player1;
            if (player2.placer.GetType() == typeof (ManualPlacer))
                humanPlayer = player2;

            // The grids sit 20 units left and right of the origin, and player1's grid is mirrored
            // on the X axis by its negative scale.
            generateAndMoveGrid(player1, Vector3.left*20, new Vector3(-1, 1, 1));
            generateAndMoveGrid(player2, Vector3.right*20, new Vector3(1, 1, 1));
            // GUIs are built after the grids because the placer GUI is bound to the human's grid.
            generateGUIs();

            if (humanPlayer != null)
                cameraController.target = humanPlayer.grid.transform;

            // Placing runs last so that each grid and its placer's unset-vehicle set already
            // exist.
            placeVehiclesOnGrid(player1);
            placeVehiclesOnGrid(player2);

            if (humanPlayer == null)//no human, so set the menu visible
                menuGUIHandler.setVisibility(true);
        }

        private void generateAndMoveGrid(Player player, Vector3 translationVector, Vector3 scaleVector)
        {
            // The prefab is chosen through the GridFactory by the player's grid type.
            AbstractGrid grid = Instantiate(gridFactory.getPrefab(player.gridType)).GetComponent<AbstractGrid>();
            grid.transform.Translate(translationVector);
            grid.transform.localScale = scaleVector;
            grid.gameObject.name = player.name + "'s grid";
            // Grid and player share one placer object. unsetVehicles starts as a separate set
            // holding every vehicle of the grid, which AbstractGrid.randomize later reads.
            grid.placer = player.placer;
            grid.placer.unsetVehicles = new System.Collections.Generic.HashSet<Vehicle>(grid.vehicles);
            grid.owner = player;

            player.grid = grid;
        }

        private void generateGUIs()
        {
            if (humanPlayer != null)//if so, initialize the vehicle placer gui
            {
                vehicleGuiHandler.grid = humanPlayer.grid;
                vehicleGuiHandler.setVisibility(true);

                menuGUIHandler.setVisibility(false);// because vehicle placer view is on, the menu can not yet be visible
            }
            else //no human, so not vehicle placer gui
            {
                vehicleGuiHandler.setVisibility(false);

                menuGUIHandler.setVisibility(true);//set the menu to be visible
            }

            // The in-game GUI stays hidden until startGame.
            inGameGUIHandler.setVisibility(false);
        }

        /// <summary>
        /// AbstractGrid.finalize returns early on a grid that is already finalized, so computer
        /// grids finalized during placement pass through unchanged, and any grid not yet finalized
        /// is finalized here.
        /// </summary>
        private void finalizeAndVerifyGrid(AbstractGrid grid)
        {
            grid.finalize();
            var occupiedTiles = grid.verifyCorrectNumberOfTilesIsOccupied();
            grid.verifyVehiclesAndTilesAreTiedCorrectly(grid.vehicles, occupiedTiles);
        }

        private void generateTilePickerAndSetTargetGrid(Player player, AbstractGrid opponentGrid)
        {
            // GetClass throws ArgumentException for a difficulty without a picker, such as NONE
            // (the PlayerFactory default), so each player's difficulty must be set before
            // startGame.
            var tilePickerType = GameDifficulty.GetClass(player.difficulty);
            AbstractTilePicker tilePicker = (AbstractTilePicker) Instantiate(new GameObject()).AddComponent(tilePickerType);
            player.tilePicker = tilePicker;
            player.tilePicker.setOpponentGrid(opponentGrid);
        }

        private void placeVehiclesOnGrid(Player player)
        {
            player.placer.placeVehicles(player.grid);

            // Computer grids are finalized right after placing, while a human's grid stays open
            // for manual placement until startGame finalizes it.
            if (!player.isHuman())
            {
                if (humanPlayer != null)//need this because we need to hide the opponents vehicles (otherwise the human gets to see those)
                {
                    foreach (Vehicle vehicle in player.grid.vehicles)
                    {
                        foreach (VehiclePart part in vehicle.parts)
                        {
                            part.GetComponent<MeshRenderer>().enabled = false;
                        }
                    }
                }

                player.grid.finalize();
            }
        }

        public void toMainMenu()
        {
            // killGame stops coroutines and hides every GUI before the scene is replaced.
            killGame();
            SceneManager.LoadScene(mainMenuScene);
        }

        public void restartGame()
        {
            killGame();
            SceneManager.LoadScene(playGameScene);
        }

        public void killGame()
        {
            playing = false;
            // Deactivates the launcher's missile, and StopAllCoroutines ends computeTurns and any
            // menu fade started by this component.
            missileLauncher.missile.gameObject.SetActive(false);
            StopAllCoroutines();

            vehicleGuiHandler.setVisibility(false);
            inGameGUIHandler.setVisibility(false);
            menuGUIHandler.setVisibility(false);
        }

        /// <summary>
        /// Forwards a vehicle's remaining percentage to the in-game GUI under the player's number;
        /// vehicleIndex follows the order set in initVehicleStatuses.
        /// </summary>
        public void updateVehicleStatus(Player player, int vehicleIndex, int percentageLeft)
        {
            inGameGUIHandler.updateVehicleStatus(player.playerNumber, vehicleIndex, percentageLeft);
        }

        public void startGame()
        {
            // Order matters here: both grids are finalized, then pickers are created, and only
            // then does the turn loop start.
            finalizeAndVerifyGrid(player1.grid);
            finalizeAndVerifyGrid(player2.grid);

            generateTilePickerAndSetTargetGrid(player1, player2.grid);
            generateTilePickerAndSetTargetGrid(player2, player1.grid);

            print("Game started!");

            playing = true;
            // player2 is set as active because computeTurns swaps before each shot, so player1
            // shoots first.
            activePlayer = player2;

            vehicleGuiHandler.setVisibility(false);

            menuGUIHandler.gameHasStarted = true;
            menuGUIHandler.setVisibility(false);
            inGameGUIHandler.setName(1, player1.name);
            inGameGUIHandler.setName(2, player2.name);

            initVehicleStatuses(player1);
            initVehicleStatuses(player2);
            inGameGUIHandler.setVisibility(true);

            // With a human playing, the tile colliders of the other player's 2D grid are toggled
            // here and toggled back at the end of computeTurns. 3D grids are skipped because
            // AbstractGrid.finalize already disabled their tile colliders.
            if (humanPlayer != null)
            {
                // have the human toggled off
                if (player1.isHuman() && !(player2.grid is Grid3D))
                {
                    player2.grid.toggleTileColliders();
                }
                if (player2.isHuman() && !(player1.grid is Grid3D))
                {
                    player1.grid.toggleTileColliders();
                }

                // A human on a 3D grid gets all of its floors switched on.
                if (humanPlayer.grid is Grid3D)
                {
                    ((Grid3D) humanPlayer.grid).switchAllFloorsTo(true);
                }
            }

            StartCoroutine(computeTurns());
        }

        /// <summary>
        /// Each pass hands over the turn and waits until the active player's shoot coroutine
        /// finishes. When the loop exits, activePlayer is the one who fired last and is announced
        /// as the winner.
        /// </summary>
        public IEnumerator computeTurns()
        {
            while (nooneWon())
            {
                swapActivePlayer();
                yield return StartCoroutine(activePlayer.shoot());
            }
            string winMessage = activePlayer.name + " won!";
            print(winMessage);
            inGameGUIHandler.setCurrentPlayer(winMessage, true);

            // The menu opens over a full second, and clearing playing stops Update from handling
            // keys.
            menuGUIHandler.gameHasEnded = true;
            StartCoroutine(openMenu(1f));

            playing = false;

            // Reverses the collider toggle made in startGame.
            if (humanPlayer != null)
            {
                // turn back on
                if (player1.isHuman() && !(player2.grid is Grid3D))
                {
                    player2.grid.toggleTileColliders();
                }
                if (player2.isHuman() && !(player1.grid is Grid3D))
                {
                    player1.grid.toggleTileColliders();
                }
            }

            menuGUIHandler.gameObject.SetActive(true);
        }

        /// <summary>
        /// Returns false as soon as either player has lost.
        /// </summary>
        private bool nooneWon()
        {
            return !(player1.hasLost() || player2.hasLost());
        }

        private void swapActivePlayer()
        {
            if (activePlayer.Equals(player2))
                activePlayer = player1;
            else
                activePlayer = player2;

            inGameGUIHandler.setCurrentPlayer(activePlayer.name, false);
            // The camera follows the grid that the active player is shooting at.
            cameraController.target = activePlayer.opponent.grid.transform;
        }

        /// <summary>
        /// Labels each vehicle by its part count. Groups of 1, 2, 3, and 4 or more parts are
        /// numbered separately with Roman numerals: for example, vehicles with 2, 2 and 3 parts get
        /// I, II and I. Each group covers four entries; a fifth would miss in the dictionary and
        /// throw KeyNotFoundException.
        /// </summary>
        private void initVehicleStatuses(Player player)
        {
            var numberingSystem = new System.Collections.Generic.Dictionary<int, string>
            {
                {1, "I"},
                {2, "II"},
                {3, "III"},
                {4, "IV"}
            };

            int oneX = 0;
            int twoX = 0;
            int threeX = 0;
            int fourPlusX = 0;
            int vehicleIndex = 0;

            foreach (Vehicle vehicle in player.grid.vehicles)
            {
                string vehicleName = vehicle.name;

                switch (vehicle.parts.Length)
                {
                    case 1:
                        oneX++;
                        vehicleName += " " + numberingSystem[oneX];
                        break;
                    case 2:
                        twoX++;
                        vehicleName += " " + numberingSystem[twoX];
                        break;
                    case 3:
                        threeX++;
                        vehicleName += " " + numberingSystem[threeX];
                        break;
                    default:
                        fourPlusX++;
                        vehicleName += " " + numberingSystem[fourPlusX];
                        break;
                }

                // The GameObject name gets the owner prefix, while the GUI shows only the short
                // label at 100 percent. vehicleIndex follows list order, the same index that
                // updateVehicleStatus uses.
                vehicle.name = player.name + "'s grid - " + vehicleName;
                inGameGUIHandler.setVehicleStatus(player.playerNumber, vehicleIndex, vehicleName, 100);

                vehicleIndex++;
            }
        }
    }
}
