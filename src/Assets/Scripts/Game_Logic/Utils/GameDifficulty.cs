/*
 * Maps each difficulty to the tile picker component type that RoundManager attaches to a player,
 * from manual picking for HUMAN through the four AI levels.
 */
using System;
using Assets.Scripts.Tiles.Picker;
using UnityEngine;

namespace Assets.Scripts.Game_Logic.Utils
{
    public class GameDifficulty : MonoBehaviour
    {
        public static Type GetClass(Difficulty difficulty)
        {
            switch (difficulty)
            {
                case GameDifficulty.Difficulty.HUMAN:
                    return typeof(ManualTilePicker);
                case GameDifficulty.Difficulty.AI_EASY:
                    return typeof(RandomTilePicker);
                case GameDifficulty.Difficulty.AI_MEDIUM:
                    return typeof(PeekingTilePicker);
                case GameDifficulty.Difficulty.AI_HARD:
                    return typeof(UnfairTilePicker);
                case GameDifficulty.Difficulty.AI_CHEATING:
                    return typeof(AllMightyTilePicker);
                default:
                    // NONE, the default given by PlayerFactory, has no picker and lands here.
                    throw new ArgumentException("can not instantiate TilePicker class for " + difficulty);
            }
        }

        public enum Difficulty
        {
            HUMAN,
            AI_EASY,
            AI_MEDIUM,
            AI_HARD,
            AI_CHEATING,
            NONE
        }
    }
}
