/*
 * Moves the object back and forth along one local axis in an endless DOTween sequence, with pauses
 * between the swings. Start picks the axis from currentDir and builds the sequence once. Each step
 * is relative to where the previous one ended, so the object returns to its start at the end of
 * every cycle.
 */
using UnityEngine;
using DG.Tweening;

public class HorizontalStayAndMove : MonoBehaviour {

    public MoveDir currentDir;
    public float range = 5;
    public float stayTime = 0.5f;
    public float sideMoveTime = 1.2f;

    // Use this for initialization
    void Start () {
		// Any other MoveDir value builds no sequence, so the object stays still.
		switch (currentDir)
        {
            case MoveDir.X:
                XMoveStay();
                break;
            case MoveDir.Y:
                YMoveStay();
                break;
            case MoveDir.Z:
                ZMoveStay();
                break;
            default:
                break;
        }
	}

    void XMoveStay()
    {
        var sequence = DOTween.Sequence();
        // A relative move by zero changes nothing for stayTime seconds, so it works as a pause.
        sequence.Append(transform.DOLocalMoveX(0, stayTime).SetRelative());
        // With range 5, stayTime 0.5 and sideMoveTime 1.2: wait 0.5 s, move +5 in 0.6 s, move back
        // in 0.6 s, wait 0.5 s, move −5 in 0.6 s, move back in 0.6 s. One cycle takes 3.4 s and
        // ends at the start.
        sequence.Append(transform.DOLocalMoveX(range, sideMoveTime /2f).SetRelative());
        sequence.Append(transform.DOLocalMoveX(-range, sideMoveTime / 2f).SetRelative());
        sequence.Append(transform.DOLocalMoveX(0, stayTime).SetRelative());
        sequence.Append(transform.DOLocalMoveX(-range, sideMoveTime / 2f).SetRelative());
        sequence.Append(transform.DOLocalMoveX(range, sideMoveTime / 2f).SetRelative());
        // The offsets in a cycle add up to zero, so each restart begins where the last cycle
        // began.
        sequence.SetLoops(-1, LoopType.Restart);
    }

    void YMoveStay()
    {
        // Same steps as XMoveStay, on the Y axis.
        var sequence = DOTween.Sequence();
        sequence.Append(transform.DOLocalMoveY(0, stayTime).SetRelative());
        sequence.Append(transform.DOLocalMoveY(range, sideMoveTime / 2f).SetRelative());
        sequence.Append(transform.DOLocalMoveY(-range, sideMoveTime / 2f).SetRelative());
        sequence.Append(transform.DOLocalMoveY(0, stayTime).SetRelative());
        sequence.Append(transform.DOLocalMoveY(-range, sideMoveTime / 2f).SetRelative());
        sequence.Append(transform.DOLocalMoveY(range, sideMoveTime / 2f).SetRelative());
        sequence.SetLoops(-1, LoopType.Restart);
    }

    void ZMoveStay()
    {
        // Same steps as XMoveStay, on the Z axis.
        var sequence = DOTween.Sequence();
        sequence.Append(transform.DOLocalMoveZ(0, stayTime).SetRelative());
        sequence.Append(transform.DOLocalMoveZ(range, sideMoveTime / 2f).SetRelative());
        sequence.Append(transform.DOLocalMoveZ(-range, sideMoveTime / 2f).SetRelative());
        sequence.Append(transform.DOLocalMoveZ(0, stayTime).SetRelative());
        sequence.Append(transform.DOLocalMoveZ(-range, sideMoveTime / 2f).SetRelative());
        sequence.Append(transform.DOLocalMoveZ(range, sideMoveTime / 2f).SetRelative());
        sequence.SetLoops(-1, LoopType.Restart);
    }
}
