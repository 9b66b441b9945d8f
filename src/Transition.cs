/*
 * Slides and turns one object between an off-screen spot and its home local pose, using a state
 * machine stepped in FixedUpdate. TriggerTransitionIn jumps the object off screen and waits
 * timeDelay before easing it home. TriggerTransitionOut waits timeDelay and then eases it by the
 * off-screen offset from wherever it is. Both moves chase a point A that itself drifts toward the
 * final point B, and getting within deadZone of B snaps the pose and returns the state to Idle.
 */
using UnityEngine;

public class Transition : MonoBehaviour
{
    public enum TransitionState
    {
        DelayIn, TransitionIn, Idle, DelayOut, TransitionOut
    }

    private TransitionState transitionState;

    private float timer;
    public float timeDelay;

    private Vector3 positionDestinationA;
    private Vector3 positionDestinationB;
    private Vector3 currentPosition;

    private Vector3 currentRotation;
    private Vector3 rotationDestination;

    public float offScreenX;
    public float offScreenY;

    public float overShootX;
    public float overShootY;

    public float rotationOffset;

    private Vector3 originalPosition;
    private Vector3 originalRotation;

    public float slideSpeed = 5f;
    public float deadZone = 0.01f;

    public TransitionState CurrentState
    {
        get
        {
            return transitionState;
        }
    }

    // Use this for initialization
    void Awake()
    {
        originalPosition = transform.localPosition;
        originalRotation = transform.localEulerAngles;
        currentPosition = originalPosition;
        transitionState = TransitionState.Idle;
        timer = 0;


        // Flipping the sign ties the overshoot to the off-screen direction. For example,
        // offScreenX −10 and overShootX 1 start the slide at home −10 and aim first at home +1,
        // beyond home.
        if (offScreenX < 0)
        {
            overShootX = -overShootX;
        }

        if (offScreenY < 0)
        {
            overShootY = -overShootY;
        }        
    }

    void FixedUpdate()
    {
        switch (transitionState)
        {
            case TransitionState.DelayIn:
                UpdateDelayIn();
                break;

            case TransitionState.TransitionIn:
                UpdateTransitionIn();
                break;

            case TransitionState.TransitionOut:
                UpdateTransitionOut();
                break;          

            case TransitionState.Idle:
                UpdateIdle();
                break;

            case TransitionState.DelayOut:
                UpdateDelayOut();
                break;
        }
    }

    private void UpdateDelayIn()
    {
        timer += Time.fixedDeltaTime;

        if (timer >= timeDelay)
        {
            transitionState = TransitionState.TransitionIn;
        }
    }

    private void UpdateTransitionIn()
    {
        // Each fixed step closes slideSpeed × fixedDeltaTime of the gap to A (10% with speed 5 and
        // a 0.02 s step), while A closes 0.75 of that share of its gap to B.
        currentPosition += (positionDestinationA - currentPosition) * slideSpeed * Time.fixedDeltaTime;
        positionDestinationA += (positionDestinationB - positionDestinationA) * slideSpeed * Time.fixedDeltaTime * 0.75f;

        currentRotation += (rotationDestination - currentRotation) * slideSpeed * Time.fixedDeltaTime;

        // Only the distance to B ends the move; ActivateIdle then snaps the rotation to its target
        // even if it is still short.
        if (Vector3.Distance(currentPosition, positionDestinationB) < deadZone)
        {
            ActivateIdle();
        }

        transform.localPosition = currentPosition;
        transform.localEulerAngles = currentRotation;
    }

    /// <summary>
    /// Snaps to B and the target angles, so a direct call ends any slide at once, whereas
    /// TriggerIdle freezes the pose where it is.
    /// </summary>
    public void ActivateIdle()
    {
        currentPosition = positionDestinationB;
        currentRotation = rotationDestination;
        transitionState = TransitionState.Idle;

        transform.localPosition = currentPosition;
        transform.localEulerAngles = currentRotation;
    }

    /// <summary>
    /// Writes the pose immediately and leaves the state Idle, so the object stays off screen until
    /// a trigger starts a slide.
    /// </summary>
    public void SetOffScreenPosition()
    {
        transitionState = TransitionState.Idle;

        currentPosition = originalPosition;
        currentPosition.x += offScreenX;
        currentPosition.y += offScreenY;

        positionDestinationA = originalPosition;
        positionDestinationA.x -= overShootX;
        positionDestinationA.y -= overShootY;

        positionDestinationB = originalPosition;

        currentRotation = originalRotation;

        // The home angle is the target here, and only the starting angle is turned by
        // rotationOffset.
        rotationDestination = originalRotation;
        currentRotation.y += rotationOffset;
    
        transform.localPosition = currentPosition;
        transform.localEulerAngles = currentRotation;
    }

    /// <summary>
    /// The jump off screen happens at once; only the slide waits for timeDelay.
    /// </summary>
    public void TriggerTransitionIn()
    {    
        SetOffScreenPosition();

        transitionState = TransitionState.DelayIn;

        timer = 0;
    }

    private void UpdateIdle()
    {

    }

    private void UpdateDelayOut()
    {
        timer += Time.fixedDeltaTime;

        if (timer >= timeDelay)
        {           
            timer = 0;

            transitionState = TransitionState.TransitionOut;
        }
    }

    /// <summary>
    /// Starts from the present local pose rather than originalPosition, so an object caught
    /// mid-slide leaves from where it is.
    /// </summary>
    public void TriggerTransitionOut()
    {
        transitionState = TransitionState.DelayOut;

        currentPosition = transform.localPosition;

        positionDestinationB = currentPosition;
        positionDestinationB.x += offScreenX;
        positionDestinationB.y += offScreenY;

        // With Awake's sign flip, A sits the overshoot short of B on the way out (B at home −10, A
        // at home −9), and A moves toward B at 1.25 times the base share.
        positionDestinationA = positionDestinationB;
        positionDestinationA.x -= overShootX;
        positionDestinationA.y -= overShootY;

        currentRotation = transform.localEulerAngles;
        rotationDestination = transform.localEulerAngles;
        rotationDestination.y += rotationOffset;

        transform.localPosition = currentPosition;
        transform.localEulerAngles = currentRotation;

        timer = 0;
    }

    public void TriggerIdle()
    {
        transitionState = TransitionState.Idle;
    }

    private void UpdateTransitionOut()
    {
        currentPosition += (positionDestinationA - currentPosition) * slideSpeed * Time.fixedDeltaTime;
        positionDestinationA += (positionDestinationB - positionDestinationA) * slideSpeed * Time.fixedDeltaTime * 1.25f;

        currentRotation += (rotationDestination - currentRotation) * slideSpeed * Time.fixedDeltaTime;

        if (Vector3.Distance(currentPosition, positionDestinationB) < deadZone)
        {
            ActivateIdle();
        }

        transform.localPosition = currentPosition;
        transform.localEulerAngles = currentRotation;
    }

    /// <summary>
    /// Takes effect only at the next SetOffScreenPosition or TriggerTransitionIn; a slide already
    /// under way keeps its targets.
    /// </summary>
    public void SetOriginalPosition(Vector3 newOriginalPosition)
    {
        originalPosition = newOriginalPosition;
    }
}
