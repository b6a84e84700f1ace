/*
 * Plain pair of a level number and its step count.
 */
using UnityEngine;

public class LevelInfo_QQCMG  {

    public int level;
    public int stepCount;
}
