/*
 * Declares one static EventHandler that any code can raise or subscribe to when a game completes.
 */
using UnityEngine;

public class GameEvents 
{
    public static System.EventHandler OnGameComplete;
}
