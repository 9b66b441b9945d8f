/*
 * Builds and tears down the path of platforms the corgi jumps along. Each platform's index counts
 * from the one last landed on, and while the index is below 7 the platform spawns one successor at
 * a random free neighbouring spot 2.4 units away. The successor's off-screen start and its type
 * are chosen at random, with the type pool widening as the score rises. FixedUpdate runs a state
 * machine: TransitionIn eases into place, Idle spawns a pending successor, and TransitionOut sinks
 * the platform and destroys it. JumpedOn subtracts the landed platform's index from every tagged
 * platform, so earlier ones fall below 0 and leave.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Platform : MonoBehaviour {
    private const float platformDistance = 2.4f;
    private const float transitionSpeed = 6f;
    private const float offScreenDistance = 36f;
    /// <summary>
    /// A platform spawns a successor only while its index is below this limit.
    /// </summary>
    private const int maxPlatforms = 7;
    private const float transitionInRaycastDistance = 10f;

    /// <summary>
    /// Score thresholds that unlock platform types in SpawnNextPlatform; the fourth is compared
    /// with &gt; rather than &gt;=.
    /// </summary>
    private const int firstObstacle = 1;
    private const int secondObstacle = 6;
    private const int thirdObstacle = 11;
    private const int fourthObstacle = 16;

    private enum PlatformState { Idle, TransitionIn, TransitionOut, ShrinkOut };
    private PlatformState currentState;

    public GameObject GenericPlatform;
    public GameObject SideToSidePlatform;
    public GameObject FrontToBackPlatform;
    public GameObject ReverseRotationPlatform;
    public GameObject SlowDownPlatform;
    public GameObject SpeedUpPlatform;
    public GameObject CameraRotationPlatform;

    public GameObject PlatformSpaceReservation;

    private float raycastDistance;
    /// <summary>
    /// Bitmask passed to every raycast here, so only those layers count as obstacles.
    /// </summary>
    private int layerMask;
    private int index;
    private Vector3 spawnPosition;
    protected Vector3 destinationPosition;
    protected Vector3 currentPosition;
    private Vector3 transitionOutPosition;
    /// <summary>
    /// Set once spawning of a successor has started; cleared only on a dead end, so that Idle
    /// retries.
    /// </summary>
    private bool spawnedNextPlatform;
    private List<Vector3> nextPlatformPositions;
    private GameObject reservationSpace;

    private static int SpawnNumber = 0;

    void Awake() {
        SpawnNumber++;
        index = 0;
        layerMask = 256;
        // Neighbour checks reach as far as this collider is wide on world x.
        raycastDistance = GetComponent<Collider>().bounds.size.x;
        spawnedNextPlatform = false;

        currentState = PlatformState.Idle;
        spawnPosition = transform.position;
        currentPosition = spawnPosition;
        destinationPosition = currentPosition;
        transitionOutPosition = currentPosition;
        // Leaving means sinking 36 units straight down from the resting point.
        transitionOutPosition.y -= offScreenDistance;
    }

    public virtual void Start() {
        // Reserves the destination spot; TriggerTransitionOut destroys it when this platform
        // leaves.
        reservationSpace = Instantiate(PlatformSpaceReservation, destinationPosition, Quaternion.identity) as GameObject;
        // A platform at the limit leaves spawnedNextPlatform false, so Idle spawns its successor
        // once a jump lowers its index.
        if (index < maxPlatforms) {
            spawnedNextPlatform = true;
            StartCoroutine(Spawn());
        }
    }

    private IEnumerator Spawn() {
        // Buffer time so don't get stack overflow due to infinite loop
        yield return new WaitForSeconds(0.2f);
        SpawnNextPlatform();
    }

    private void SetIndex(int newIndex) {
        index = newIndex;
    }

    /// <summary>
    /// Called right after Instantiate and before Start, so Start already sees this index and
    /// destination.
    /// </summary>
    public void SpawnIn(int index, Vector3 destination) {
        this.index = index;
        destinationPosition = destination;
        transitionOutPosition = destination;
        transitionOutPosition.y -= offScreenDistance;
        currentState = PlatformState.TransitionIn;
    }

    void FixedUpdate() {
        switch(currentState) {
            case PlatformState.Idle:
                Idle(); break;
            case PlatformState.TransitionIn:
                TransitionIn(); break;
            case PlatformState.TransitionOut:
                TransitionOut(); break;
        }
    }

    public virtual void Idle() {
        // Only the tail platform, or one that hit a dead end, reaches here with the flag false.
        if (spawnedNextPlatform == false && index < maxPlatforms) {
            spawnedNextPlatform = true;
            SpawnNextPlatform();
        }
    }

    private void TransitionIn() {
        // Each step moves 6 × fixedDeltaTime of the remaining gap, 12% at 0.02 s, and snaps once a
        // step is about 0.003 units or less.
        Vector3 movement = (destinationPosition - currentPosition) * Time.fixedDeltaTime * transitionSpeed;
        if (movement.sqrMagnitude > 0.00001f) {
            currentPosition += movement;
        }
        else {
            currentPosition = destinationPosition;
            currentState = PlatformState.Idle;
        }
        transform.position = currentPosition;
    }

    private void TransitionOut() {
        // The extra 0.2 factor makes leaving five times slower, 2.4% of the gap per step at 0.02
        // s.
        Vector3 movement = (transitionOutPosition - currentPosition) * Time.fixedDeltaTime * transitionSpeed * 0.2f;
        if (movement.sqrMagnitude > 0.00001f) {
            currentPosition += movement;
        }
        else {
            TransitionOutCompleted();
        }
        transform.position = currentPosition;
    }

    public virtual void TransitionOutCompleted() {
        currentPosition = transitionOutPosition;
        Destroy(gameObject);
    }

    /// <summary>
    /// Example: landing on index 3 turns indexes 0 to 7 into -3 to 4. The old 0, 1 and 2 sink away,
    /// this platform becomes 0, and the tail can spawn again.
    /// </summary>
    public virtual void JumpedOn(Corgi corgi) {
        int indexToReduce = index;
        GameObject[] platforms = GameObject.FindGameObjectsWithTag("Platform");
        // SendMessage reaches the private ReduceIndex, on this platform too.
        for (int i = 0; i < platforms.Length; i++)
            platforms[i].SendMessage("ReduceIndex", indexToReduce);

        // Zeroing y means only x and z come from the platform.
        Vector3 corgiPosition = transform.localPosition;
        corgiPosition.y = 0f;
        corgi.SetDestination(corgiPosition);
    }

    public virtual void JumpedOff(Corgi corgi) {

    }

    private void ReduceIndex(int decrease) {
        index -= decrease;
        if (index < 0) {
            // Changing state first stops Idle and TransitionIn from running again.
            currentState = PlatformState.TransitionOut;
            TriggerTransitionOut();
        }
    }

    public virtual void TriggerTransitionOut() {
        Destroy(reservationSpace);
    }

    private void SpawnNextPlatform() {
        // Rays start from the destination, not the current position. The four straight rays choose
        // the next spot and the diagonals gate the sideways types. Spawned platforms have identity
        // rotation, so for them forward and right match world z and x.
        bool obstacleForward = Physics.Raycast(destinationPosition, transform.forward, raycastDistance, layerMask);
        bool obstacleForwardRight = Physics.Raycast(destinationPosition, transform.forward + transform.right, raycastDistance, layerMask);
        bool obstacleForwardLeft = Physics.Raycast(destinationPosition, transform.forward - transform.right, raycastDistance, layerMask);
        bool obstacleBackward = Physics.Raycast(destinationPosition, -transform.forward, raycastDistance, layerMask);
        bool obstacleBackwardRight = Physics.Raycast(destinationPosition, -transform.forward + transform.right, raycastDistance, layerMask);
        bool obstacleBackwardLeft = Physics.Raycast(destinationPosition, -transform.forward - transform.right, raycastDistance, layerMask);
        bool obstacleRight = Physics.Raycast(destinationPosition, transform.right, raycastDistance, layerMask);
        bool obstacleLeft = Physics.Raycast(destinationPosition, -transform.right, raycastDistance, layerMask);

        nextPlatformPositions = new List<Vector3>();
        Vector3 nextPlatformPosition;
        // With all four sides free the list holds 6 entries: forward and right each get 2/6,
        // backward and left 1/6.
        if (obstacleForward == false) {
            nextPlatformPosition = destinationPosition;
            nextPlatformPosition.z += platformDistance;
            nextPlatformPositions.Add(nextPlatformPosition);
            nextPlatformPositions.Add(nextPlatformPosition);    // So front gets double counted
        }

        if (obstacleBackward == false) {
            nextPlatformPosition = destinationPosition;
            nextPlatformPosition.z -= platformDistance;
            nextPlatformPositions.Add(nextPlatformPosition);
        }

        if (obstacleRight == false) {
            nextPlatformPosition = destinationPosition;
            nextPlatformPosition.x += platformDistance;
            nextPlatformPositions.Add(nextPlatformPosition);
            nextPlatformPositions.Add(nextPlatformPosition);    // So right gets double counted
        }
 
        if (obstacleLeft == false) {
            nextPlatformPosition = destinationPosition;
            nextPlatformPosition.x -= platformDistance;
            nextPlatformPositions.Add(nextPlatformPosition);
        }

        if (nextPlatformPositions.Count > 0)
            nextPlatformPosition = nextPlatformPositions[Random.Range(0, nextPlatformPositions.Count)];
        else {
            print("Dead End, Call the police!");
            // With the flag cleared, Idle tries again on every fixed step while the index is below
            // the limit.
            spawnedNextPlatform = false;
            return;
        }

        List<Vector3> spawnPositions = new List<Vector3>();
        // Longer rays from the chosen spot test whether a platform can fly in from 36 units out on
        // each horizontal side.
        bool hasSpaceToTransitionIn = (Physics.Raycast(nextPlatformPosition, transform.forward, transitionInRaycastDistance, layerMask) == false);
        bool hasSpaceToTransitionOut = (Physics.Raycast(nextPlatformPosition, -transform.forward, transitionInRaycastDistance, layerMask) == false);
        bool hasSpaceToTransitionRight = (Physics.Raycast(nextPlatformPosition, transform.right, transitionInRaycastDistance, layerMask) == false);
        bool hasSpaceToTransitionLeft = (Physics.Raycast(nextPlatformPosition, -transform.right, transitionInRaycastDistance, layerMask) == false);

        if (hasSpaceToTransitionIn) {
            spawnPosition = nextPlatformPosition;
            spawnPosition.z += offScreenDistance;
            spawnPositions.Add(spawnPosition);
        }
        if (hasSpaceToTransitionOut) {
            spawnPosition = nextPlatformPosition;
            spawnPosition.z -= offScreenDistance;
            spawnPositions.Add(spawnPosition);
        }
        if (hasSpaceToTransitionRight) {
            spawnPosition = nextPlatformPosition;
            spawnPosition.x += offScreenDistance;
            spawnPositions.Add(spawnPosition);
        }
        if (hasSpaceToTransitionLeft) {
            spawnPosition = nextPlatformPosition;
            spawnPosition.x -= offScreenDistance;
            spawnPositions.Add(spawnPosition);
        }

        // Above and below are always added, so the start list holds 2 to 6 entries and is never
        // empty.
        spawnPosition = nextPlatformPosition;
        spawnPosition.y += offScreenDistance;
        spawnPositions.Add(spawnPosition);
        spawnPosition = nextPlatformPosition;
        spawnPosition.y -= offScreenDistance;
        spawnPositions.Add(spawnPosition);

        spawnPosition = spawnPositions[Random.Range(0, spawnPositions.Count)];

        List<GameObject> createables = new List<GameObject>();

        // Create sideways Platform
        if (Score.Instance.ScoreValue >= secondObstacle) {
            // The chosen spot differs from the destination on one axis only, so at most one of
            // these two blocks adds an entry.
            if (nextPlatformPosition.x == destinationPosition.x) {
                // A step along z gets a SideToSidePlatform, which swings along x and needs both
                // diagonals on that side clear.
                if (nextPlatformPosition.z > destinationPosition.z && obstacleForwardRight == false && obstacleForwardLeft == false) {
                    createables.Add(SideToSidePlatform);
                }
                if (nextPlatformPosition.z < destinationPosition.z && obstacleBackwardRight == false && obstacleBackwardLeft == false) {
                    createables.Add(SideToSidePlatform);
                }
            }

            if (nextPlatformPosition.z == destinationPosition.z) {
                // A step along x gets a FrontToBackPlatform, under the same diagonal rule.
                if (nextPlatformPosition.x > destinationPosition.x && obstacleForwardRight == false && obstacleBackwardRight == false) {
                    createables.Add(FrontToBackPlatform);
                }
                if (nextPlatformPosition.x < destinationPosition.x && obstacleForwardLeft == false && obstacleBackwardLeft == false) {
                    createables.Add(FrontToBackPlatform);
                }
            }
        }

        // Create ReverseRotationPlatform
        if (Score.Instance.ScoreValue >= firstObstacle) {
            createables.Add(ReverseRotationPlatform);
            createables.Add(GenericPlatform);   // Create more generic stuff
        }

        // Create SlowDownPlatform and SpeedUpPlatform
        if (Score.Instance.ScoreValue >= thirdObstacle) {
            createables.Add(SlowDownPlatform);
            createables.Add(GenericPlatform);   // Create more generic stuff
            createables.Add(SpeedUpPlatform);
            createables.Add(GenericPlatform);   // Create more generic stuff
        }

        // Create CameraRotationPlatform
        if (Score.Instance.ScoreValue > fourthObstacle) {
            createables.Add(CameraRotationPlatform);
            createables.Add(GenericPlatform);   // Create more generic stuff
        }

        // Create more generic stuff
        createables.Add(GenericPlatform);
        // Example: at score 12, after a forward step with clear diagonals, the pool has 11 entries
        // and 7 are generic; at score 0 it holds only the four generics.
        createables.Add(GenericPlatform);
        createables.Add(GenericPlatform);
        createables.Add(GenericPlatform);

        // Create actual platform
        GameObject currentPlatform = Instantiate(createables[Random.Range(0, createables.Count)], spawnPosition, Quaternion.identity) as GameObject;
        // The new platform takes the next index and flies from the chosen start to its spot.
        currentPlatform.GetComponent<Platform>().SpawnIn(index + 1, nextPlatformPosition);
    }
}
