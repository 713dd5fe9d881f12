/*
 * Static start and game-over events; each trigger calls the subscribers only when at least one is
 * registered.
 */
using UnityEngine;

public static class GameEventCtrl {
    public delegate void GameEvent();
    public static GameEvent GameStart;
    public static GameEvent GameOver;
    
    public static void TriggerGameStart()
    {
        if (GameStart != null) GameStart();
    }

    public static void TriggerGameOver()
    {
        if (GameOver != null) GameOver();
    }
}
