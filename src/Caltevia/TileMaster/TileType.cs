/*
 * Declares the tile kinds: empty, normal and tapped tiles, bonus and heart tiles, error tiles, the
 * parts of a long note, and dual and big tiles.
 */
using DG.Tweening;
using UnityEngine;
using Caltevia.Utils;

namespace Caltevia.TileMaster {
    public enum TileType {
        Empty,
        Normal,
        Tapped,
        Bonus,
        Heart,
        Error,
        LongNoteHead,
        LongNote,
        LongNoteTapped,
        Dual,
        Big
    }
}
