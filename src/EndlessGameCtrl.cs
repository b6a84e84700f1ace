/*
 * Score component for the endless mode, reachable through Instance, which Awake points at the
 * scene's component.
 */
using UnityEngine;

//无尽模式的分数；
public class EndlessGameCtrl : ScoreFlutterCtrl
{
    private static EndlessGameCtrl _instance;

    public static EndlessGameCtrl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EndlessGameCtrl();
            }

            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }
}
