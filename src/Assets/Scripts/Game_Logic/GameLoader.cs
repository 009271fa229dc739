/*
 * Checks the two players' chosen settings and, if they are usable, hides the setup menu, gives
 * each player a vehicle placer matching its kind and loads the play scene. Both players are
 * fetched from PlayerFactory in Awake. The setup handler is found and activated in Start, so
 * tryToStartGame needs both to have run.
 */
namespace Assets.Scripts.Game_Logic
{
	using System;
    using Assets.Scripts.Game_Logic.GUI.Handlers;

	using Assets.Scripts.Grids.Placer;
	using Assets.Scripts.Game_Logic.Utils;

	using UnityEngine;
    using UnityEngine.SceneManagement;

    public class GameLoader : MonoBehaviour
    {
        private PlayerFactory playerFactory;
        private GameInitGUIHandler gameInitGUIHandler;

        private Player player1, player2;

		private string sceneName = "PlayScene";
		private GridType.Type nullType = GridType.Type.NONE;
		private GameDifficulty.Difficulty nullDifficulty = GameDifficulty.Difficulty.NONE;
        
        protected virtual void Awake()
		{
			playerFactory = FindObjectOfType<PlayerFactory>();

			player1 = playerFactory.getPlayer(1);
			player2 = playerFactory.getPlayer(2);
		}

	    private void Start()
	    {
	        gameInitGUIHandler = FindObjectOfType<GameInitGUIHandler>();
            gameInitGUIHandler.gameObject.SetActive(true);
	    }

		public void tryToStartGame()
		{
		    // Rejects two human players, then any player left at NONE for difficulty or grid type.
		    // Both checks throw before anything is changed, so a failed attempt adds no
		    // components.
		    if (player1.difficulty.Equals(GameDifficulty.Difficulty.HUMAN) && player2.difficulty.Equals(GameDifficulty.Difficulty.HUMAN))
			{
				throw new ArgumentException("At least one of players must be an AI, aborting game start!");
			}
			
            var hasNullDifficulty = player1.difficulty.Equals(nullDifficulty) || player2.difficulty.Equals(nullDifficulty);
		    if (player1.gridType.Equals(nullType) || hasNullDifficulty || player2.gridType.Equals(nullType))
		    {
		        throw new ArgumentException("Players not properly set, aborting game start!");
		    }

		    gameInitGUIHandler.gameObject.SetActive(false);

		    setCorrectVehiclePlacer(player1);
		    setCorrectVehiclePlacer(player2);

			SceneManager.LoadScene(sceneName);
		}

	    private void setCorrectVehiclePlacer(Player player)
	    {
	        if (player.difficulty.Equals(GameDifficulty.Difficulty.HUMAN))
	        {
	            // Humans get a ManualPlacer, and every other difficulty gets an AutomaticPlacer.
	            player.placer = player.gameObject.AddComponent<ManualPlacer>();
	        }
	        else
	        {
	            player.placer = player.gameObject.AddComponent<AutomaticPlacer>();
	        }
	    }

    }
}
