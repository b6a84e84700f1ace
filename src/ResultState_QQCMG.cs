/*
 * Result of a QQCMG level: the index the win screen's controller shows (0 won, 1 failed), and
 * PLAYING, the value GameManager_QQCMG.GameState holds while a level is being played.
 */
public enum ResultState_QQCMG {
    WIN = 0,
    FAIL = 1,
    PLAYING = 2
}
