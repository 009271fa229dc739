/*
 * Collects the pre-game settings for two players from the setup menu and writes them straight onto
 * the Player objects handed out by PlayerFactory. Input widgets call set with a variable kind, a
 * player number and a string. Names are stored as they are, while difficulty and grid type are
 * parsed into enums without regard to case. Awake must have fetched both players before any widget
 * reports a value, and the widgets push their first value in their own Start. tryToStart forwards
 * the start request to GameLoader, which validates what was collected.
 */
namespace Assets.Scripts.Game_Logic.GUI.Handlers
{
	using System;

	using Assets.Scripts.Game_Logic.Utils;

	using UnityEngine;
	using UnityEngine.UI;

	public class GameInitGUIHandler : AbstractGUIHandler
	{
        private GameLoader gameLoader;

		private PlayerFactory playerFactory;
		private Player player1;
		private Player player2;
        
        public InputField player1Name, player2Name;
        public Dropdown player1Type, player2Type;
        public Dropdown player1Diff, player2Diff;

        public void Awake()
        {
            gameLoader = FindObjectOfType<GameLoader>();

			playerFactory = FindObjectOfType<PlayerFactory>();
			// Only numbers 1 and 2 are requested here; the setters below treat any number other
			// than 1 as player 2.
			player1 = playerFactory.getPlayer(1);
			player2 = playerFactory.getPlayer(2);
		}

	    private void Start()
	    {
	        player1Diff.onValueChanged.AddListener(a => OnP1DiffChange());
	        player2Diff.onValueChanged.AddListener(a => OnP2DiffChange());
	    }

	    public void OnP1DiffChange ()
	    {
	    }

	    public void OnP2DiffChange ()
	    {
	    }

		public void tryToStart()
		{
			gameLoader.tryToStartGame();
		}

		/// <summary>
		/// setter method specifically to gather information by TextInput and Dropdown elements throughout the GUI Game Initialization Menu
		/// </summary>
		/// <param name="variable"></param>
		/// <param name="playerIdentifier"></param>
		/// <param name="value"></param>
		public void set(GameVariable.Variable variable, int playerIdentifier, string value)
		{
			 switch (variable)
			 {
				 case GameVariable.Variable.NAME:
					 setName(playerIdentifier, value);
					 break;

				 case GameVariable.Variable.DIFFICULTY:
					 setDifficulty(playerIdentifier, value);
					 break;

				 case GameVariable.Variable.GRID_TYPE:
					setEnvironment(playerIdentifier, value);
					break;

				 // Other variable kinds are ignored without error.
				 default:
					 break;
			}
		}

		public void setName(int playerIdentifier, string value)
		{
		    if (playerIdentifier == 1)
		    {
		        player1.name = value;
		    }
		    else
		    {
		        player2.name = value;
		    }
		}

		public void setDifficulty(int playerIdentifier, string fromDropdown)
		{
			GameDifficulty.Difficulty diff = ToEnum<GameDifficulty.Difficulty>(fromDropdown);

		    if (playerIdentifier == 1)
		    {
		        player1.difficulty = diff;
		    }
		    else
		    {
		        player2.difficulty = diff;
		    }
		}


		public void setEnvironment(int playerIdentifier, string fromDropdown)
		{
			// Parsed like difficulty; the string must match a GridType.Type member such as
			// _2D_LAND.
			GridType.Type gridType = ToEnum<GridType.Type>(fromDropdown);

		    if (playerIdentifier == 1)
		    {
		        player1.gridType = gridType;
		    }
		    else
		    {
		        player2.gridType = gridType;
		    }
		}

		/// <summary>
		/// className and generic value determine, which specific enumeration shall be used for conversion. 
		/// value is specifically used for conversion into the enumerations
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="value"></param>
		/// <returns></returns>
		public T ToEnum<T>(string value)
		{
			// Because parsing ignores case, "_2D_LAND" and "_2d_land" give the same value; a
			// string naming no member throws ArgumentException.
			return (T) Enum.Parse(typeof(T), value, true);
		}

		private void swapPlayers()
		{
			string nameCopy = player1Name.textComponent.text;
			player1Name.textComponent.text = player2Name.textComponent.text;
			player2Name.textComponent.text = nameCopy;

			int typeCopy = player1Type.value;
			player1Type.value = player2Type.value;
			player2Type.value = typeCopy;
		}
	}
}
