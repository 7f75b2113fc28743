/*
 * Runs an Ink story as the game's narrative: Awake loads it and binds its external functions to
 * GameManager and to a war counter, StartDialogue prints text up to the next choice, and
 * MakeChoice advances it. When the counter fills, Update saves the story state and jumps to the
 * war scene, and the Ink function continueMainStory restores that state.
 */
using System.Collections;
using System.Collections.Generic;
using Ink.Runtime;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{
    public TextAsset inkAsset;

    public Text narrativeText;
    public GameObject choices;
    public GameManager gameManager;

    private Story _inkStory;
    Queue<string> sentences;

    private const float maxWarCounter = 100;
    float warCounter = 0;

    string savedStoryState;

    string savedSentence;

    private const string warScene = "tronc_guerre_debut";

    private const string beginningScene = "CHAPITREI";

    private bool eventIsPlaying = false;

    void Awake()
    {
        _inkStory = new Story(inkAsset.text);

        sentences = new Queue<string>();

        // These are bound in Awake so the functions exist before Start first runs the story.
        _inkStory.BindExternalFunction("playBuild", () => { gameManager.StartBuildEvent(); });
        _inkStory.BindExternalFunction("playWar", () => { gameManager.StartWarEvent(); });
        _inkStory.BindExternalFunction("playCourtesan", () => { gameManager.StartCourtesanEvent(); });
        _inkStory.BindExternalFunction<float>("updateKingdomHealth", (mood) => { gameManager.UpdateKingdomMood(mood); });
        _inkStory.BindExternalFunction<float>("updateGraalHealth", (health) => { gameManager.UpdateGraalHealth(health); });
        _inkStory.BindExternalFunction<float>("counter_war", (points) => { UpdateWarCounter(points); });
        _inkStory.BindExternalFunction("continueMainStory", () => { ContinueMainStory(); });
    }

    void Start()
    {
        DisableChoices();

        StartDialogue();
    }

    // Update is called once per frame
    void Update()
    {
        // UpdateWarCounter caps the counter at 100, so reaching it is the trigger, and
        // eventIsPlaying blocks a second jump until ContinueMainStory clears it.
        if(warCounter >= maxWarCounter && !eventIsPlaying)
        {
            eventIsPlaying = true;
            warCounter = 0;
            savedSentence = narrativeText.text;
            SaveStoryState();
            savedSentence = narrativeText.text;
            _inkStory.ChoosePathString(warScene);
            DisableChoices();
            StartDialogue();
        }
    }

    void ContinueMainStory()
    {
        eventIsPlaying = false;
        _inkStory.state.LoadJson(savedStoryState);
        Debug.Log(savedSentence);
        narrativeText.text = savedSentence;
        StartDialogue();
    }

    void StartDialogue()
    {
        sentences.Clear();

        narrativeText.text = string.Empty;

        // Continue returns one line per call, and the loop joins all lines until the story stops
        // at a choice or ends.
        while (_inkStory.canContinue)
        {
            narrativeText.text += _inkStory.Continue();
        }

        // On vérifie s'il y a des choix à faire
        if (_inkStory.currentChoices.Count > 0)
        {
            ShowChoices(_inkStory.currentChoices);
        }
    }

    /// <summary>
    /// Assumes the choices object has at least as many children as there are choices, each with a
    /// child named Text holding a Text component; spare buttons stay hidden.
    /// </summary>
    void ShowChoices(List<Choice> choicesList)
    {
        for(int i = 0; i < choicesList.Count; i++)
        {
            choices.transform.GetChild(i).gameObject.transform.Find("Text").gameObject.GetComponent<Text>().text = choicesList[i].text;
            choices.transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    void DisableChoices()
    {
        foreach (Transform child in choices.transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    public void MakeChoice(int idx)
    {
        _inkStory.ChooseChoiceIndex(idx);
        DisableChoices();
        StartDialogue();
    }

    /// <summary>
    /// Clamps to 0..100: for example, 90 + 25 gives 100, which fires the war scene on the next
    /// Update, and 20 - 30 gives 0.
    /// </summary>
    void UpdateWarCounter(float points)
    {
        warCounter += points;
        if(warCounter > maxWarCounter)
        {
            warCounter = maxWarCounter;
        } else if(warCounter < 0)
        {
            warCounter = 0;
        }
    }

    void SaveStoryState()
    {
        savedStoryState = _inkStory.state.ToJson();
    }
}
