/*
 * Camera framing of a QQCMG level: State1 for the large boards, which get a far camera and a wider
 * floor; State0 for all the others.
 */
public enum CamState {
    State0,
    State1
}
