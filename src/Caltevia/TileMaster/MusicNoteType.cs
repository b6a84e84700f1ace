/*
 * Declares the note kinds from ThirdtySecond up to WholeNote, plus FreeStyle.
 */
using UnityEngine;

namespace Caltevia.TileMaster {
    public enum MusicNoteType {
        ThirdtySecond,
        Sixteenth,
        Eighth,
        Quarter,
        Half,
        WholeNote,
        FreeStyle,
    }
}
