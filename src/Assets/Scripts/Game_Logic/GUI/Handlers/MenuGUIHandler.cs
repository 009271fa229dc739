/*
 * Drives the pause and main menu. Showing the menu freezes game time and hiding it restores it.
 * Three flags decide which buttons appear and whether the first button reads start or resume. Each
 * button action updates the flags, redraws the buttons, closes the menu through
 * RoundManager.toggleMenu and then hands the actual game action to RoundManager. Flags must be set
 * before redrawButtons runs, since the redraw reads them.
 */
namespace Assets.Scripts.Game_Logic.GUI.Handlers
{
    using System;

	using UnityEngine;
    using UnityEngine.UI;

	public class MenuGUIHandler : AbstractGUIHandler
    {
        private RoundManager roundManager;

        [SerializeField]
        private Button mainMenuButton, restartButton, startResumeButton;

        [SerializeField]
        private Text startResumeButtonText;
        private string resumeLabel = "Resume Game";
        private string startLabel = "Start Game";


        public bool gameHasStarted = false;
        public bool gameHasEnded = false;
        public bool gamePaused = false;

        /// <summary>
        /// Lerp factor; at 1.0 the lerps below give timeScale 0 when the menu is shown and 1 when
        /// it is hidden.
        /// </summary>
        private float pausingMoment = 1.0f;

        public void Awake()
        {
            roundManager = FindObjectOfType<RoundManager>();
        }

        public override void setVisibility(bool shouldBeVisible)
        {
            base.setVisibility(shouldBeVisible);

            // As we're basically imitating a true pausing screen, we must also handle the ingame-logic
	        if (shouldBeVisible)
	        {
		        // Anything driven by scaled time stops while the menu is open.
		        Time.timeScale = Mathf.Lerp(1.0f,0.0f,pausingMoment);
	            gamePaused = true;
	        }
	        else
	        {
		        Time.timeScale = Mathf.Lerp(0.0f,1.0f,pausingMoment);
	            gamePaused = false;
            }

            redrawButtons();
        }

        /// <summary>
        /// Game is started and hides menu-canvas, obviously to generate a GamePlay View.
        /// If game has already been started and resume button gets clicked, this action simply closes the GUI 
        /// </summary>
        public void startGame()
        {
            // The label, not a flag, chooses the branch: once a game has started, redrawButtons
            // shows the resume label, so this branch only closes the menu.
            if (startResumeButtonText.text.Equals(resumeLabel))
            {
                redrawButtons();
                roundManager.toggleMenu();
            }
            else
            {
                // A fresh start clears gameHasEnded, so the redraw shows all three buttons with
                // the resume label.
                gameHasStarted = true;
                gameHasEnded = false;

                redrawButtons();
                roundManager.toggleMenu();
                roundManager.startGame();
            }
        }

        public void restartGame()
        {
            // Clears the missile trail so particles from the finished round don't carry into the
            // next.
            roundManager.missileLauncher.trail.ClearParticles();

            gameHasStarted = false;
            gameHasEnded = false;

            redrawButtons();
            roundManager.toggleMenu();
            roundManager.restartGame();
        }

        public void toMainMenu()
        {
            roundManager.missileLauncher.trail.ClearParticles();

            gameHasStarted = false;
            gameHasEnded = false;

            redrawButtons();
            roundManager.toggleMenu();
            roundManager.toMainMenu();
        }

        /// <summary>
        /// Not started shows only the start button, labelled Start Game. Started and running shows
        /// all three buttons with Resume Game. Started and ended hides the resume button and keeps
        /// main menu and restart.
        /// </summary>
        public void redrawButtons()
        {
            if (gameHasStarted)
            {
                startResumeButtonText.text = resumeLabel;

                if (gameHasEnded)
                {
                    mainMenuButton.gameObject.SetActive(true);
                    restartButton.gameObject.SetActive(true);
                    startResumeButton.gameObject.SetActive(false);
                }
                else
                {
                    mainMenuButton.gameObject.SetActive(true);
                    restartButton.gameObject.SetActive(true);
                    startResumeButton.gameObject.SetActive(true);
                }

            }
            else
            {
                startResumeButtonText.text = startLabel;

                mainMenuButton.gameObject.SetActive(false);
                restartButton.gameObject.SetActive(false);
                startResumeButton.gameObject.SetActive(true);
            }
        }
    }
}
