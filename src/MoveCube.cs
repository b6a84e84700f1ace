/*
 * Moves or spins a cube at the position it starts in, picking one motion from the Type field at
 * Start. Each move method tweens the cube from oriPoint to an offset set by Distance and takes
 * Distance / Speed seconds, so Distance 2 and Speed 4 gives 0.5 s each way. moveBack plays the
 * tween backwards when it completes, and onRewind runs the method stored in oriMethod again when
 * it gets back to the start, which makes an endless back-and-forth loop. Rotate instead sets a
 * flag that Update reads each frame. Colliding with or entering a trigger hands the cube over to
 * physics.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class MoveCube : MonoBehaviour
{
    public float Speed=1;
    public float Distance=1;
    /// <summary>
    /// Chosen once in Start; a value that matches no case leaves the cube still.
    /// </summary>
    public RoataionTypeOne Type;
    public EaseType EaseType;
    private bool isTriger;
    private Vector3 oriPoint;
    private Tweener mTweener;
    /// <summary>
    /// Method that onRewind calls each time the tween returns to its start, so the next leg of the
    /// loop begins.
    /// </summary>
    private TweenCallback oriMethod;
    /// <summary>
    /// Used only by MoveLeftRight: false means the next leg goes to the right side, true means it
    /// goes to the left side.
    /// </summary>
    private bool isRewind;
    private int rotation;
    // Use this for initialization
    void Start()
    {
        // Captured before any tween runs, so every target is measured from the starting position
        // and not from wherever the cube is mid-move.
        oriPoint = transform.position;
        switch (Type)
        {
            case RoataionTypeOne.MoveLeft:
            {
                MoveLeft();
                break;
            }
            case RoataionTypeOne.MoveRight:
            {
                MoveRight();
                break;
            }
            case RoataionTypeOne.MoveLeftRight:
            {
                MoveLeftRight();
                break;
            }
            case RoataionTypeOne.MoveLeftUp:
            {
                MoveLeftUp();
                break;
            }
            case RoataionTypeOne.MoveRightUp:
            {
                MoveRightUp();
                break;
            }
            case RoataionTypeOne.Rotate:
            {
                Rotate();
                break;
            }
        }
    }

    private bool isRotate;
    void MoveLeft()
    {  
        oriMethod = MoveLeft;
        
        // The first call builds the tween. Later calls come from onRewind and replay the same
        // tween forward instead of making a new one.
        if(mTweener==null)
        {
            mTweener = transform.DOMove(new Vector3(oriPoint.x -Distance, oriPoint.y, oriPoint.z), Distance / Speed);
            mTweener.onComplete = moveBack;
        }
        else
        {
            mTweener.PlayForward();
        }

        // Matches EaseType to a sine curve. It is applied again on every leg, and a value outside
        // these four cases keeps the curve already set on the tween.
        switch (EaseType)
        {
            case EaseType.Linear:
            {
                mTweener.SetEase(Ease.Linear);
                break;
            }
            case EaseType.EaseIn:
            {
                mTweener.SetEase(Ease.InSine);
                break;
            }
            case EaseType.EaseOut:
            {
                mTweener.SetEase(Ease.OutSine);
                break;
            }
            case EaseType.EaseInOut:
            {
                mTweener.SetEase(Ease.InOutSine);
                break;
            }

        }
        mTweener.onRewind = oriMethod;
        // Keeps DOTween from killing the tween when it completes, so moveBack and PlayForward can
        // reuse the same mTweener.
        mTweener.SetAutoKill(false);
    }

    void MoveRight()
    {           
        oriMethod = MoveRight;
        
        if(mTweener==null)
        {
            mTweener = transform.DOMove(new Vector3(oriPoint.x + Distance, oriPoint.y, oriPoint.z),Distance / Speed);
            mTweener.onComplete = moveBack;
        }
        else
        {
            mTweener.PlayForward();
        }
        switch (EaseType)
        {
            case EaseType.Linear:
                {
                    mTweener.SetEase(Ease.Linear);
                    break;
                }
            case EaseType.EaseIn:
                {
                    mTweener.SetEase(Ease.InSine);
                    break;
                }
            case EaseType.EaseOut:
                {
                    mTweener.SetEase(Ease.OutSine);
                    break;
                }
            case EaseType.EaseInOut:
                {
                    mTweener.SetEase(Ease.InOutSine);
                    break;
                }

        }
        mTweener.onRewind = oriMethod;
        mTweener.SetAutoKill(false);
    }

    void MoveLeftRight()
    {          
        oriMethod = MoveLeftRight;
        
        if(mTweener==null)
        {
            mTweener = transform.DOMove(new Vector3(oriPoint.x - Distance, oriPoint.y, oriPoint.z), Distance / Speed);
            mTweener.onComplete = moveBack;
        }
        else
        {
            // Here the old tween is thrown away and a new one is built toward the opposite side.
            // Each leg starts from where the cube is now, which is oriPoint after a rewind, so the
            // cube swings through its start to x+Distance, then to x-Distance, and so on.
            mTweener.Kill();
            if(!isRewind)
            {
                isRewind = true;
                mTweener = transform.DOMove(new Vector3(oriPoint.x + Distance, oriPoint.y, oriPoint.z), Distance / Speed);
                mTweener.onComplete = moveBack;
            }
            else
            {
                isRewind = false;
                mTweener = transform.DOMove(new Vector3(oriPoint.x - Distance, oriPoint.y, oriPoint.z), Distance / Speed);
                mTweener.onComplete = moveBack;
            }
        }
        // This mode always uses Linear and ignores EaseType.
        mTweener.SetEase(Ease.Linear);

        mTweener.onRewind = oriMethod;
        mTweener.SetAutoKill(false);
    }
    void MoveLeftUp()
    {       
        oriMethod = MoveLeftUp;
       
        if(mTweener==null)
        {
            // The target moves diagonally, x by -Distance and z by +Distance, with y kept.
            mTweener = transform.DOMove(new Vector3(oriPoint.x - Distance, oriPoint.y, oriPoint.z+Distance), Distance / Speed);
            mTweener.onComplete = moveBack;
        }
        else
        {
            mTweener.PlayForward();
        }
        switch (EaseType)
        {
            case EaseType.Linear:
                {
                    mTweener.SetEase(Ease.Linear);
                    break;
                }
            case EaseType.EaseIn:
                {
                    mTweener.SetEase(Ease.InSine);
                    break;
                }
            case EaseType.EaseOut:
                {
                    mTweener.SetEase(Ease.OutSine);
                    break;
                }
            case EaseType.EaseInOut:
                {
                    mTweener.SetEase(Ease.InOutSine);
                    break;
                }

        }
        mTweener.onRewind = oriMethod;
        mTweener.SetAutoKill(false);
    }

    void MoveRightUp()
    {        
        oriMethod = MoveLeftUp;

      
        if(mTweener==null)
        {
            mTweener = transform.DOMove(new Vector3(oriPoint.x + Distance, oriPoint.y, oriPoint.z+ Distance),Distance / Speed);
            mTweener.onComplete = moveBack;
        }
        else
        {
            mTweener.PlayForward();
        }
        switch (EaseType)
        {
            case EaseType.Linear:
                {
                    mTweener.SetEase(Ease.Linear);
                    break;
                }
            case EaseType.EaseIn:
                {
                    mTweener.SetEase(Ease.InSine);
                    break;
                }
            case EaseType.EaseOut:
                {
                    mTweener.SetEase(Ease.OutSine);
                    break;
                }
            case EaseType.EaseInOut:
                {
                    mTweener.SetEase(Ease.InOutSine);
                    break;
                }

        }
        mTweener.onRewind = oriMethod;
        mTweener.SetAutoKill(false);
    }

    void Rotate()
    {
        // No tween is made for this mode; the spin happens in Update.
        isRotate = true;
    }


    void moveBack()
    {
        // Sends the cube back along the same path. When it reaches the start, onRewind fires.
        mTweener.PlayBackwards();
    }

    private void OnCollisionEnter(Collision other)
    {
       
        // Touching anything that is not an object named "Platfrom" stops the tween at its current
        // position and turns off isKinematic, so gravity and collisions move the cube from then
        // on.
        if (other.gameObject.name != "Platfrom")
        {
            mTweener.Kill(false);
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.name);
        // Any trigger releases the cube to physics. The name is not checked and the tween is not
        // stopped.
        gameObject.GetComponent<Rigidbody>().isKinematic = false;
    }


    // Update is called once per frame
    void Update()
    {
        if(isRotate)
        {
            // Turns Speed degrees around Y every frame, so the spin rate depends on frame rate.
            // For example, Speed 1 at 60 fps gives 60 degrees per second.
            transform.Rotate(new Vector3(0,Speed,0));
        }
    }
}
