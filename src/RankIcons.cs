/*
 * Returns the icon sprite for a rank, clamping the index, so rank 12 with ten icons gives the last
 * one.
 */
using UnityEngine;
using HyperCasual;

public class RankIcons : SingletonMonoBehaviour<RankIcons>
{
    [SerializeField] private Sprite[] rankIcons;

    public Sprite GetImageFromIdx(int rank)
    {
        return rankIcons[Mathf.Clamp(rank, 0, rankIcons.Length - 1)];
    }
}
