using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine and the interpreter keep static state, so in-process tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// For the rules tested in-process: what the engine printed, frames, expressions, and scenes whose
/// TemplateRoot reads the given markup.
/// </summary>
public static class InProcess
{
    public static string Capture(Action action)
    {
        var saved = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try { action(); }
        finally { Console.SetOut(saved); }
        return writer.ToString();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }

    /// <summary>Runs an expression on the TemplateRoot; gives back what it printed.</summary>
    public static string Execute(string expression)
    {
        return Capture(() => Expression.Create(TemplateRoot.Instance, expression).Execute());
    }

    /// <summary>Empties the static state of earlier in-process scenes: the dialog stack.</summary>
    internal static void ClearStatics()
    {
        var stack = typeof(ExpressionCommandUiDialogShow).GetField("mDialogStack", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        stack.GetType().GetMethod("Clear").Invoke(stack, null);
    }

    /// <summary>
    /// Builds a scene whose TemplateRoot reads the markup, with a Button node for each name given,
    /// in the data folder (a new one if null), and runs its Start.
    /// </summary>
    public static TemplateBase Build(string markup, string dataDir = null, params string[] buttons)
    {
        Application.persistentDataPath = dataDir ?? PlayerProcess.NewDataDir();
        ClearStatics();
        var log = Capture(() =>
        {
            Engine.LoadScene(() =>
            {
                var go = new GameObject("Root");
                foreach (var button in buttons)
                {
                    var node = new GameObject(button);
                    node.transform.parent = go.transform;
                    node.AddComponent<Button>();
                }
                go.AddComponent<TemplateRoot>().Configuration = new TextAsset("<Root>" + markup + "</Root>");
            });
            Engine.Frame();
        });
        Assert.DoesNotContain("[Error]", log);
        return TemplateRoot.Instance;
    }
}

/// <summary>The player's scene in-process, playing (without bonuses and obstacles, so each wave
/// rolls only pucks), built once for a test class's rules and taken down afterwards.</summary>
public sealed class PlayerScene : IDisposable
{
    private readonly SceneBuilder mBuilder = new SceneBuilder { DataPath = PlayerProcess.NewDataDir(), BonusesAndObstacles = false };

    public PlayerScene()
    {
        InProcess.ClearStatics();
        var log = InProcess.Capture(() =>
        {
            mBuilder.Build();
            Engine.Frame();
            GUIWrapper.Instance.ParameterSecondGame.Value = true;
            GUIController.Instance.ButtonPlay();
            InProcess.Frames(5);
        });
        Assert.DoesNotContain("[Error]", log);
    }

    public void Dispose()
    {
        var roots = new HashSet<GameObject> { mBuilder.Prefabs };
        foreach (var transform in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            var root = transform;
            while (root.parent != null)
                root = root.parent;
            roots.Add(root.gameObject);
        }
        InProcess.Capture(() =>
        {
            foreach (var root in roots)
                UnityEngine.Object.Destroy(root);
            Engine.Frame();
        });
    }
}
