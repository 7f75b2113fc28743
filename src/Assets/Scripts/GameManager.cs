/*
 * Keeps the kingdom mood and graal health values, each clamped to 0..max and shown on a slider as
 * a fraction and as a current/max label. Update swaps the music theme when mood crosses 50, and
 * the Start methods spawn the event prefabs that the dialogue's external functions call for.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager instance = null;

    public GameObject warEvent;
    public GameObject buildEvent;
    public GameObject courtesanEvent;

    private bool mainThemeActivated = true;
    private bool declinActivated = false;

    public float maxKingdomMood = 100;
    public float currentKingdomMood;
    public Slider kingdomMoodBar;
    private Text kingdomMoodCounter;

    public float maxGraalHealth = 100;
    public float currentGraalHealth;
    public Slider graalHealthBar;
    private Text graalCounter;

    // Start is called before the first frame update
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        // The labels are looked up here, so UpdateKingdomMood and UpdateGraalHealth need Start to
        // have run first.
        kingdomMoodCounter = kingdomMoodBar.transform.Find("KingdomMoodCounter").gameObject.GetComponent<Text>();
        graalCounter = graalHealthBar.transform.Find("GraalCounter").gameObject.GetComponent<Text>();
        InitializeBars();

    }

    void InitializeBars()
    {
        // Slider values are fractions: for example, 30 of 100 gives 0.3.
        kingdomMoodBar.value = CalculateKingdomMood();
        graalHealthBar.value = CalculateGraalHealth();
        kingdomMoodCounter.text = currentKingdomMood + "/" + maxKingdomMood;
        graalCounter.text = currentGraalHealth + "/" + maxGraalHealth;
    }

    // Update is called once per frame
    void Update()
    {
        // The two flags make each switch fire once per crossing; since the main theme starts
        // flagged as on, a mood below 50 at start switches to the decadence theme on the first
        // frame.
        if (currentKingdomMood < 50 && !declinActivated)
        {
            SoundManager.instance.SwitchToDecadenceTheme();
            declinActivated = true;
            mainThemeActivated = false;
        }
        if (currentKingdomMood >= 50 && !mainThemeActivated)
        {
            SoundManager.instance.SwitchToMainTheme();
            mainThemeActivated = true;
            declinActivated = false;
        }
    }

    /// <summary>
    /// Adds a signed delta and clamps it: for example, 80 + 35 gives 100, the label 100/100 and a
    /// bar of 1. It returns the clamped value.
    /// </summary>
    public float UpdateKingdomMood(float mood)
    {
        currentKingdomMood += mood;

        if(currentKingdomMood > maxKingdomMood)
        {
            currentKingdomMood = maxKingdomMood;
        }
        if(currentKingdomMood < 0)
        {
            currentKingdomMood = 0;
        }

        kingdomMoodCounter.text = currentKingdomMood + "/" + maxKingdomMood;

        kingdomMoodBar.value = CalculateKingdomMood();

        return currentKingdomMood;
    }

    /// <summary>
    /// Same clamping as mood, applied to graal health.
    /// </summary>
    public float UpdateGraalHealth(float health)
    {
        currentGraalHealth += health;

        if (currentGraalHealth > maxGraalHealth)
        {
            currentGraalHealth = maxGraalHealth;
        }
        if (currentGraalHealth < 0)
        {
            currentGraalHealth = 0;
        }

        graalCounter.text = currentGraalHealth + "/" + maxGraalHealth;

        graalHealthBar.value = CalculateGraalHealth();

        return currentGraalHealth;
    }

    float CalculateKingdomMood()
    {
        return currentKingdomMood / maxKingdomMood;
    }

    float CalculateGraalHealth()
    {
        return currentGraalHealth / maxGraalHealth;
    }

    /// <summary>
    /// The event is spawned as a child of this object, so it lives beneath the persistent manager.
    /// </summary>
    public void StartWarEvent()
    {
        Instantiate(warEvent, transform);
    }

    public void StartBuildEvent()
    {
        Instantiate(buildEvent, transform);
    }

    public void StartCourtesanEvent()
    {
        Instantiate(courtesanEvent, transform);
    }
}
