// The host's part (player), standing in for the picture Unity's player would draw: the `screen`
// command prints what is shown, one item a line, for tests to parse:
//   screen time=12.34
//   game mode=NormalMode status=Playing paused=False pucks=3
//   menu Menu.Main                      (also: dialog NAME, panel NAME; each active one, outer first)
//     text Menu.Main.Score: Score: 0    (active controls below it, not below a nested menu/panel)
//     button Menu.Main.Play interactable=True
//     slider NAME value=0.5 | toggle NAME on=True | image NAME sprite=NAME | scroll NAME x=-440
//     rawimage NAME texture=NAME
//   background Background.Menu alpha=1  (an active background)
//   puck score=4 at 360,640 state=Normal phantom=False   (screen pixels, origin bottom left)
//   item BlackHole at 100,200                             (other board objects)
//   label +8 at 300,420 | label sprite=Sprites/Combo2 at 300,460   (combo labels)
//   crown at 640,400                                      (a crown in flight)
//   audio Music.Gameplay.One clip=Audio/MusicOne volume=1 (what is heard: each playing AudioSource)
//   camera Main Camera depth=-2                           (each enabled camera on an active object)
//   end
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class ScreenReport
{
    public static void Print(TextWriter output)
    {
        output.WriteLine("screen time=" + Number(Time.time));
        var puckController = PuckController.Instance;
        if (puckController != null && LevelGenerator.Instance != null && Timer.Instance != null)
        {
            output.WriteLine("game mode=" + puckController.GameMode + " status=" + LevelGenerator.Instance.StatusGame +
                             " paused=" + Timer.Instance.Pause + " pucks=" + puckController.PucksCount.ToString(CultureInfo.InvariantCulture));
        }

        var roots = new List<Transform>();
        foreach (var item in ShownItems())
        {
            var root = item.transform;
            while (root.parent != null)
                root = root.parent;
            if (!roots.Contains(root))
                roots.Add(root);
        }
        foreach (var root in roots)
        {
            var top = new List<Component>();
            FindItems(root, top);
            foreach (var item in top)
                PrintItem(output, item);
        }

        var pucks = new List<PuckGeneric>(UnityEngine.Object.FindObjectsOfType<PuckGeneric>());
        pucks.Sort((a, b) => Order(a.transform.position, b.transform.position));
        foreach (var puck in pucks)
        {
            output.WriteLine("puck score=" + puck.Score + " at " + ScreenPoint(puck.transform.position) +
                             " state=" + puck.State + " phantom=" + puck.IsPhantomState);
        }
        var items = new List<GenerateBase>();
        foreach (var item in UnityEngine.Object.FindObjectsOfType<GenerateBase>())
        {
            if (!(item is PuckGeneric))
                items.Add(item);
        }
        items.Sort((a, b) => Order(a.transform.position, b.transform.position));
        foreach (var item in items)
            output.WriteLine("item " + item.gameObject.name.Replace("(Clone)", "").Trim() + " at " + ScreenPoint(item.transform.position));
        // Combo labels ("+N" text, or the combo badge's sprite) and crowns in flight.
        foreach (var label in UnityEngine.Object.FindObjectsOfType<ComboTextGuiController>())
        {
            string shown = label.Text.gameObject.activeSelf ? label.Text.text
                : "sprite=" + (label.SpriteRenderer.sprite != null ? label.SpriteRenderer.sprite.name : "none");
            output.WriteLine("label " + shown + " at " + ScreenPoint(label.transform.position));
        }
        foreach (var crown in UnityEngine.Object.FindObjectsOfType<SpriteCrown>())
            output.WriteLine("crown at " + ScreenPoint(crown.crown.transform.position));
        PrintAudio(output);
        // The cameras that draw, with their depth (pause and loss set the main one to 0, play to -2)
        foreach (var camera in UnityEngine.Object.FindObjectsOfType<Camera>())
        {
            if (camera.enabled)
                output.WriteLine("camera " + camera.gameObject.name + " depth=" + Number(camera.depth));
        }
        output.WriteLine("end");
    }

    private static void PrintAudio(TextWriter output)
    {
        foreach (var source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
        {
            if (source.isPlaying && source.clip != null)
                output.WriteLine("audio " + source.gameObject.name + " clip=" + source.clip.name + " volume=" + Number(source.volume));
        }
    }

    /// <summary>World point to screen pixels through Camera.main: the inverse of its ScreenToWorldPoint.</summary>
    public static Vector2 WorldToScreen(Vector3 world)
    {
        var camera = Camera.main;
        Vector3 origin = camera.ScreenToWorldPoint(new Vector3(0f, 0f, 0f));
        Vector3 corner = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
        return new Vector2((world.x - origin.x) / (corner.x - origin.x) * Screen.width,
                           (world.y - origin.y) / (corner.y - origin.y) * Screen.height);
    }

    private static string ScreenPoint(Vector3 world)
    {
        var point = WorldToScreen(world);
        return ((int)Math.Round(point.x)).ToString(CultureInfo.InvariantCulture) + "," +
               ((int)Math.Round(point.y)).ToString(CultureInfo.InvariantCulture);
    }

    // Top to bottom, then left to right.
    private static int Order(Vector3 a, Vector3 b)
    {
        int byY = b.y.CompareTo(a.y);
        return byY != 0 ? byY : a.x.CompareTo(b.x);
    }

    private static IEnumerable<Component> ShownItems()
    {
        foreach (var menu in UnityEngine.Object.FindObjectsOfType<TemplateUiMenu>())
            yield return menu;
        foreach (var panel in UnityEngine.Object.FindObjectsOfType<TemplateUiPanel>())
            yield return panel;
        foreach (var background in UnityEngine.Object.FindObjectsOfType<TemplateBackground>())
            yield return background;
    }

    private static Component ItemOf(GameObject go)
    {
        Component item = go.GetComponent<TemplateUiMenu>();
        if (item == null)
            item = go.GetComponent<TemplateUiPanel>();
        if (item == null)
            item = go.GetComponent<TemplateBackground>();
        return item;
    }

    // The outermost active items below (and at) node, in hierarchy order.
    private static void FindItems(Transform node, List<Component> found)
    {
        if (!node.gameObject.activeSelf)
            return;
        var item = ItemOf(node.gameObject);
        if (item != null)
        {
            found.Add(item);
            return;
        }
        foreach (Transform child in node)
            FindItems(child, found);
    }

    private static void PrintItem(TextWriter output, Component item)
    {
        // A background shows by its CanvasGroup's alpha and stays active
        if (item is TemplateBackground)
        {
            output.WriteLine("background " + item.gameObject.name + " alpha=" + Number(item.GetComponent<CanvasGroup>().alpha));
            return;
        }
        string kind = item is TemplateUiDialog ? "dialog" : item is TemplateUiPanel ? "panel" : "menu";
        output.WriteLine(kind + " " + item.gameObject.name);
        var nested = new List<Component>();
        PrintControls(output, item.transform, true, nested);
        foreach (var inner in nested)
            PrintItem(output, inner);
    }

    private static void PrintControls(TextWriter output, Transform node, bool self, List<Component> nested)
    {
        var go = node.gameObject;
        if (!go.activeSelf)
            return;
        if (!self && ItemOf(go) != null)
        {
            nested.Add(ItemOf(go));
            return;
        }
        var text = go.GetComponent<Text>();
        if (text != null && text.enabled)
            output.WriteLine("  text " + go.name + ": " + (text.text ?? "").Replace("\r", "").Replace("\n", "\\n"));
        var button = go.GetComponent<Button>();
        if (button != null && button.enabled)
            output.WriteLine("  button " + go.name + " interactable=" + button.interactable);
        var slider = go.GetComponent<Slider>();
        if (slider != null && slider.enabled)
            output.WriteLine("  slider " + go.name + " value=" + Number(slider.value));
        var toggle = go.GetComponent<Toggle>();
        if (toggle != null && toggle.enabled)
            output.WriteLine("  toggle " + go.name + " on=" + toggle.isOn);
        var image = go.GetComponent<Image>();
        if (image != null && image.enabled)
            output.WriteLine("  image " + go.name + " sprite=" + (image.sprite != null ? image.sprite.name : "none"));
        // A raw image shows the texture it was given
        var rawImage = go.GetComponent<RawImage>();
        if (rawImage != null && rawImage.enabled)
            output.WriteLine("  rawimage " + go.name + " texture=" + (rawImage.texture != null ? rawImage.texture.name : "none"));
        // The tutorial's pages slide the scroll content sideways
        var scroll = go.GetComponent<ScrollRect>();
        if (scroll != null && scroll.enabled && scroll.content != null)
            output.WriteLine("  scroll " + go.name + " x=" + Number(scroll.content.localPosition.x));
        foreach (Transform child in node)
            PrintControls(output, child, false, nested);
    }

    private static string Number(float value)
    {
        return value.ToString("0.###", CultureInfo.InvariantCulture);
    }

    // ---------------------------------------------------------------- framework

    /// <summary>
    /// The `tree` command: the template tree TemplateRoot built, one template a line, indented by
    /// depth: its tag, its object's name, the object's parent, "shared" when it sits on its parent
    /// template's object, "inactive" when its object is switched off.
    /// </summary>
    public static void PrintTree(TextWriter output)
    {
        output.WriteLine("tree");
        if (TemplateRoot.Instance != null)
        {
            foreach (var child in TemplateRoot.Instance.Children)
                PrintTemplate(output, child, 1);
        }
        output.WriteLine("end");
    }

    private static void PrintTemplate(TextWriter output, TemplateBase template, int depth)
    {
        var go = template.gameObject;
        output.WriteLine(new string(' ', 2 * depth) + template.Tag.Name + " " + go.name +
                         " parent=" + (go.transform.parent != null ? go.transform.parent.name : "none") +
                         (template.Parent != null && template.Parent.gameObject == go ? " shared" : "") +
                         (go.activeSelf ? "" : " inactive"));
        foreach (var child in template.Children)
            PrintTemplate(output, child, depth + 1);
    }
}
