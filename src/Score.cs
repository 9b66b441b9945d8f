/*
 * Tracks the run's score and draws it with up to three Digit components. Each platform jump event
 * raises the score, reports milestone achievements, advances the season every 30 points and
 * redraws the digits. When the screenshot event fires, the display detaches from its parent, and
 * Update eases it toward a point above the player while it turns and grows.
 */
using UnityEngine;

public class Score : MonoBehaviour
{
    public Digit OnesDigit;
    public Digit TensDigit;
    public Digit HundredsDigit;

    /// <summary>
    /// Assigned in Awake; if several Score objects exist, the last one to wake is the one other
    /// scripts read.
    /// </summary>
    public static Score Instance;

    private bool isTransitioningOut;

    private Vector3 currentPosition;
    private Vector3 targetPosition;

    private Vector3 currentRotation;
    private Vector3 targetRotation;

    private Vector3 currentScale;
    private Vector3 targetScale;

    public float TransitionOutSpeed;

    private int score;

    public int ScoreValue
    {
        get
        {
            return score;
        }
    }

    void Awake()
    {
        Instance = this;

        score = 0;

        EnableDigits();
    }

    void OnEnable()
    {
        Corgi.OnPlatformJump += IncreaseScore;
        CaptureScreenshot.OnCaptureScreenshot += TransitionOut;
    }

    void OnDisable()
    {
        Corgi.OnPlatformJump -= IncreaseScore;
        CaptureScreenshot.OnCaptureScreenshot -= TransitionOut;
    }

    private void TransitionOut()
    {
        transform.parent = null;

        isTransitioningOut = true;

        currentPosition = transform.position;
        // The target is ten units above where the object tagged "Player" stands at this moment,
        // and it does not follow the player afterwards.
        targetPosition = GameObject.FindGameObjectWithTag("Player").transform.position;
        targetPosition.y += 10f;

        currentRotation = transform.eulerAngles;
        // Only yaw is kept, so the blend turns about Y toward 90 degrees.
        currentRotation.x = 0;
        currentRotation.z = 0;
        targetRotation = new Vector3(0, 90, 0);

        currentScale = transform.localScale;
        targetScale = new Vector3(8f, 8f, 8f);
    }

    private void IncreaseScore()
    {
        score++;

        // The score only rises from 0, so each milestone fires once during this component's
        // lifetime.
        if (score == 1)
        {
            LeaderboardsAndAchievements.Instance.ReportAchievements("Achievement0", 100f);
        }
        
        if (score == 10)
        {
            LeaderboardsAndAchievements.Instance.ReportAchievements("Achievement1", 100f);
        }

        if (score == 20)
        {
            LeaderboardsAndAchievements.Instance.ReportAchievements("Achievement2", 100f);
        }

        if (score == 30)
        {
            LeaderboardsAndAchievements.Instance.ReportAchievements("Achievement3", 100f);
        }

        if (score == 40)
        {
            LeaderboardsAndAchievements.Instance.ReportAchievements("Achievement4", 100f);
        }

        if (score == 50)
        {
            LeaderboardsAndAchievements.Instance.ReportAchievements("Achievement5", 100f);
        }

        // Fires at 30, 60, 90 and so on; zero never reaches this check because the increment comes
        // first.
        if (score % 30 == 0)
        {
            LoadSeason.Instance.IncrementSeason();
        }

        EnableDigits();
    }

    void Update()
    {
        if (isTransitioningOut)
        {
            // Each frame covers a TransitionOutSpeed × deltaTime share of the remaining gap, so
            // the motion slows near the target. For example, speed 3 at 60 fps closes 5% per
            // frame, and because isTransitioningOut is never cleared this keeps running.
            Vector3 deltaPosition = targetPosition - currentPosition;
            Vector3 deltaRotation = targetRotation - currentRotation;
            Vector3 deltaScale = targetScale - currentScale;

            currentPosition += deltaPosition * TransitionOutSpeed * Time.deltaTime;
            currentRotation += deltaRotation * TransitionOutSpeed * Time.deltaTime;
            currentScale += deltaScale * TransitionOutSpeed * Time.deltaTime;

            transform.position = currentPosition;
            transform.eulerAngles = currentRotation;
            transform.localScale = currentScale;
        }
    }

    private void EnableDigits()
    {
        // For score 123, ones is 3, tens is (123 % 100) / 10 = 2 and hundreds is 1; the integer
        // division already truncates.
        int onesValue = (score % 10);
        int tensValue = Mathf.FloorToInt((score % 100) / 10);
        int hundredsValue = Mathf.FloorToInt((score % 1000) / 100);

        // Below 10, only the ones digit changes and its position is left as is. For 1000 or more
        // no branch runs, so the display keeps its last value.
        if (score < 10)
        {
            OnesDigit.EnableDigit(onesValue);
        }
        else if (score < 100)
        {
            OnesDigit.EnableDigit(onesValue);

            TensDigit.gameObject.SetActive(true);
            TensDigit.EnableDigit(tensValue);

            // Two digits sit 0.275 either side of centre; three digits use −0.55, 0 and 0.55.
            OnesDigit.transform.localPosition = new Vector3(0.275f, 0, 0);
            TensDigit.transform.localPosition = new Vector3(-0.275f, 0, 0);
        }
        else if (score < 1000)
        {
            OnesDigit.EnableDigit(onesValue);

            TensDigit.gameObject.SetActive(true);
            TensDigit.EnableDigit(tensValue);

            TensDigit.gameObject.SetActive(true);
            TensDigit.EnableDigit(tensValue);

            HundredsDigit.gameObject.SetActive(true);
            HundredsDigit.EnableDigit(hundredsValue);

            OnesDigit.transform.localPosition = new Vector3(0.55f, 0, 0);
            TensDigit.transform.localPosition = new Vector3(0, 0, 0);
            HundredsDigit.transform.localPosition = new Vector3(-0.55f, 0, 0);
        }
    }
}
