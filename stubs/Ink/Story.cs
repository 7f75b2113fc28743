// Stand-in for ink's C# runtime (Ink.Runtime), which no registry here serves: each member that
// DialogueManager calls hands on to inkjs, the same runtime ported to JavaScript, run by Jint.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Jint;
using Jint.Native;

namespace Ink.Runtime;

public class Story
{
    static readonly Engine engine = new Engine().Execute(new StreamReader(typeof(Story).Assembly.GetManifestResourceStream("ink.js")).ReadToEnd());

    readonly JsValue story;

    public Story(string jsonString)
    {
        story = engine.Construct(engine.Evaluate("inkjs.Story"), jsonString);
    }

    public bool canContinue => story.Get("canContinue").AsBoolean();

    public List<Choice> currentChoices => story.Get("currentChoices").AsArray().Select(choice => new Choice { text = choice.Get("text").AsString() }).ToList();

    // inkjs replaces its state object, so it is read afresh at each call.
    public StoryState state => new StoryState(story.Get("state"));

    public string Continue() => Call(story, "Continue").AsString();

    public void ChooseChoiceIndex(int choiceIdx) => Call(story, "ChooseChoiceIndex", choiceIdx);

    public void ChoosePathString(string path) => Call(story, "ChoosePathString", path);

    public void BindExternalFunction(string funcName, Action act) => Call(story, "BindExternalFunction", funcName, act);

    public void BindExternalFunction<T>(string funcName, Action<T> act) => Call(story, "BindExternalFunction", funcName, act);

    internal static JsValue Call(JsValue target, string name, params object[] arguments) => engine.Invoke(target.Get(name), target, arguments);
}

public class StoryState
{
    readonly JsValue state;

    internal StoryState(JsValue state)
    {
        this.state = state;
    }

    public string ToJson() => Story.Call(state, "ToJson").AsString();

    public void LoadJson(string json) => Story.Call(state, "LoadJson", json);
}

public class Choice
{
    public string text;
}
