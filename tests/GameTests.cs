using UnityEngine;
using Xunit;

public class GameTests
{
    const int second = Program.framesPerSecond;

    static readonly string[] mainChoices = { "Bâtir une cathédrale", "Festoyer avec les courtisanes", "Lever une armée" };

    readonly DialogueManager dialogueManager;

    public GameTests()
    {
        PlayerLoop.Clear();
        GameManager.instance = null;
        SoundManager.instance = null;
        dialogueManager = Program.LoadScene();
        Program.Play(1);
    }

    [Fact]
    public void StoryShowsChapterOneThenTheTextOfAChoice()
    {
        Assert.StartsWith("Arthur règne sur Camelot.", dialogueManager.narrativeText.text);
        Assert.Equal(mainChoices, Program.ShownChoices(dialogueManager));

        dialogueManager.MakeChoice(2);

        Assert.StartsWith("Les voisins", dialogueManager.narrativeText.text);
    }

    [Fact]
    public void ChoiceMovesTheMoodAndGraalBars()
    {
        dialogueManager.MakeChoice(0);

        AssertBars(80, 30);
    }

    [Fact]
    public void BarsStayWithinZeroAndTheirMaximum()
    {
        for (int i = 0; i < 3; i++)
        {
            dialogueManager.MakeChoice(1);
        }
        AssertBars(0, 100);

        for (int i = 0; i < 6; i++)
        {
            dialogueManager.MakeChoice(0);
        }
        AssertBars(100, 0);
    }

    [Fact]
    public void MusicTurnsToDecadenceUnderFiftyAndBackAtFifty()
    {
        dialogueManager.MakeChoice(1);
        Program.Play(7 * second);

        Assert.Contains("Theme principal : arrete   Theme de la decadence : volume 1.00", Program.Screen(dialogueManager));

        dialogueManager.MakeChoice(0);
        Program.Play(7 * second);

        Assert.Contains("Theme principal : volume 1.00   Theme de la decadence : arrete", Program.Screen(dialogueManager));
    }

    [Fact]
    public void SoundEventsPlayACopyOfTheirPrefabUntilTheyFadeOut()
    {
        var gameManager = GameManager.instance;
        var prefabs = new[] { gameManager.buildEvent, gameManager.courtesanEvent, gameManager.warEvent };

        dialogueManager.MakeChoice(0);
        dialogueManager.MakeChoice(1);
        dialogueManager.MakeChoice(2);
        dialogueManager.MakeChoice(2);
        Program.Play(2);

        Assert.Contains("Son : BuildEvent(Clone), Chantier\nSon : CourtesanEvent(Clone), Luth\nSon : WarEvent(Clone), Tambours\n", Program.Screen(dialogueManager));

        Program.Play(8 * second);

        Assert.Empty(gameManager.transform);
        Assert.DoesNotContain(prefabs, prefab => prefab.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void WarPointsAtAHundredPlayTheWarSceneThenTheMainStory()
    {
        dialogueManager.MakeChoice(2);
        dialogueManager.MakeChoice(2);
        Program.Play(1);

        Assert.StartsWith("La guerre éclate", dialogueManager.narrativeText.text);
        Assert.Equal(new[] { "Défendre le royaume" }, Program.ShownChoices(dialogueManager));

        dialogueManager.MakeChoice(0);

        Assert.Equal(mainChoices, Program.ShownChoices(dialogueManager));
    }

    [Fact]
    public void KnightTurnsBackPastTheRightEdge()
    {
        var sprite = Program.knight.GetComponent<SpriteRenderer>();
        for (int frame = 0; frame < 100 * second && !sprite.flipX; frame++)
        {
            Program.Play(1);
        }
        var turnedAt = Program.knight.transform.position.x;

        Program.Play(second);

        Assert.True(sprite.flipX);
        Assert.True(turnedAt >= 130);
        Assert.True(Program.knight.transform.position.x < turnedAt);
    }

    void AssertBars(float mood, float graal)
    {
        Assert.Contains($"Humeur du royaume : {mood}/100   Graal : {graal}/100", Program.Screen(dialogueManager));
        Assert.Equal(mood / 100, GameManager.instance.kingdomMoodBar.value);
        Assert.Equal(graal / 100, GameManager.instance.graalHealthBar.value);
    }
}
