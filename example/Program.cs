// The start, the Unity player's part: it loads the scene in code, plays its frames, shows the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public const int framesPerSecond = 50;

    public static AIController knight;

    static void Main()
    {
        var dialogueManager = LoadScene();
        Play(1);
        Console.WriteLine(Screen(dialogueManager));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (int.TryParse(line, out int number) && number >= 1 && number <= ShownChoices(dialogueManager).Count)
            {
                dialogueManager.MakeChoice(number - 1);
            }
            Play(framesPerSecond);
            Console.WriteLine(Screen(dialogueManager));
        }
    }

    public static DialogueManager LoadScene()
    {
        var soundManager = Add<SoundManager>("SoundManager", null);
        soundManager.mainTheme = Theme(soundManager, "Camelot");
        soundManager.decadenceTheme = Theme(soundManager, "Decadence");

        var gameManager = Add<GameManager>("GameManager", null);
        gameManager.kingdomMoodBar = Add<Slider>("KingdomMoodBar", null);
        Add<Text>("KingdomMoodCounter", gameManager.kingdomMoodBar.transform);
        gameManager.graalHealthBar = Add<Slider>("GraalHealthBar", null);
        Add<Text>("GraalCounter", gameManager.graalHealthBar.transform);
        gameManager.currentKingdomMood = 60;
        gameManager.currentGraalHealth = 50;

        var prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        var build = Prefab<BuildEvent>(prefabs);
        build.audioSource = build.GetComponent<AudioSource>();
        build.audioClips = new[] { Clip("Chantier", 10) };
        gameManager.buildEvent = build.gameObject;
        var war = Prefab<WarEvent>(prefabs);
        war.audioSource = war.GetComponent<AudioSource>();
        war.courtesanClips = new[] { Clip("Tambours", 10) };
        gameManager.warEvent = war.gameObject;
        var courtesan = Prefab<CourtesanEvent>(prefabs);
        courtesan.audioSource = courtesan.GetComponent<AudioSource>();
        courtesan.courtesanClips = new[] { Clip("Luth", 10) };
        gameManager.courtesanEvent = courtesan.gameObject;

        var dialogueManager = Add<DialogueManager>("DialogueManager", null);
        dialogueManager.inkAsset = new TextAsset(new StreamReader(typeof(Program).Assembly.GetManifestResourceStream("story.json")).ReadToEnd());
        dialogueManager.narrativeText = Add<Text>("NarrativeText", null);
        dialogueManager.choices = new GameObject("Choices");
        for (int i = 1; i <= 3; i++)
        {
            var button = new GameObject("Choice" + i).transform;
            button.SetParent(dialogueManager.choices.transform);
            Add<Text>("Text", button);
        }
        dialogueManager.gameManager = gameManager;

        knight = Add<AIController>("Chevalier", null);
        knight.gameObject.AddComponent<Rigidbody2D>();
        knight.gameObject.AddComponent<SpriteRenderer>();
        return dialogueManager;
    }

    public static void Play(int frames)
    {
        for (int frame = 0; frame < frames; frame++)
        {
            PlayerLoop.Step(1f / framesPerSecond);
        }
    }

    public static List<string> ShownChoices(DialogueManager dialogueManager) =>
        dialogueManager.choices.transform.Cast<Transform>().Where(button => button.gameObject.activeSelf).Select(button => button.Find("Text").GetComponent<Text>().text).ToList();

    public static string Screen(DialogueManager dialogueManager)
    {
        var choices = ShownChoices(dialogueManager).Select((text, i) => $"{i + 1}. {text}\n");
        var gameManager = GameManager.instance;
        var events = gameManager.transform.Cast<Transform>().Select(child => child.GetComponent<AudioSource>()).Where(source => source.isPlaying);
        return dialogueManager.narrativeText.text + string.Concat(choices)
            + $"Humeur du royaume : {Counter(gameManager.kingdomMoodBar)}   Graal : {Counter(gameManager.graalHealthBar)}\n"
            + $"Theme principal : {Volume(SoundManager.instance.mainTheme)}   Theme de la decadence : {Volume(SoundManager.instance.decadenceTheme)}\n"
            + string.Concat(events.Select(source => $"Son : {source.gameObject.name}, {source.clip.name}\n"))
            + $"Chevalier : x = {knight.transform.position.x:0.0}, vers la {(knight.GetComponent<SpriteRenderer>().flipX ? "gauche" : "droite")}\n";
    }

    static string Counter(Slider bar) => bar.transform.GetChild(0).GetComponent<Text>().text;

    static string Volume(AudioSource theme) => theme.isPlaying ? $"volume {theme.volume:0.00}" : "arrete";

    static T Add<T>(string name, Transform parent) where T : Component, new()
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        return gameObject.AddComponent<T>();
    }

    static T Prefab<T>(Transform prefabs) where T : GameEvent, new()
    {
        var gameEvent = Add<T>(typeof(T).Name, prefabs);
        gameEvent.gameObject.AddComponent<AudioSource>();
        gameEvent.duration = 3;
        return gameEvent;
    }

    static AudioSource Theme(SoundManager soundManager, string clip)
    {
        var theme = soundManager.gameObject.AddComponent<AudioSource>();
        theme.clip = Clip(clip, 120);
        theme.loop = true;
        return theme;
    }

    static AudioClip Clip(string name, int seconds) => AudioClip.Create(name, seconds * 44100, 1, 44100, false);
}
