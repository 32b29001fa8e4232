using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Builds in code what the game's scene holds, feeds it one input line a frame and prints the board.
/// </summary>
public class Scene
{
    public InstantiateStuff palette;
    public Transform bar;

    public static Scene Build()
    {
        Engine.Reset();
        var camera = new GameObject();
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        new GameObject().AddComponent<State>();
        GameObject electron = Prefab(0.3f);
        electron.AddComponent<Electron>();
        GameObject dot = Prefab(0.1f);
        dot.AddComponent<SpriteRenderer>();

        GameObject Tile(string symbol, int valence, int lone, bool metal)
        {
            GameObject tile = Prefab(1);
            Element element = tile.AddComponent<Element>();
            element.periodicElement = symbol;
            element.valenceElectrons = valence;
            element.noninteractingValenceElectrons = lone;
            element.metal = metal;
            element.myTextMesh = tile.AddComponent<TextMesh>();
            tile.AddComponent<MeshRenderer>();
            element.electron = electron;
            element.dot = dot;
            element.ionicCharge = new GameObject();
            element.ionicCharge.AddComponent<TextMesh>();
            element.ionicCharge.SetActive(false);
            element.ionicCharge.transform.parent = tile.transform;
            var sprite = new GameObject();
            sprite.AddComponent<SpriteRenderer>();
            sprite.AddComponent<FollowParentActive>();
            sprite.transform.parent = tile.transform;
            return tile;
        }

        var scene = new Scene();
        scene.palette = new GameObject().AddComponent<InstantiateStuff>();
        scene.palette.thingsToInstantiate = new[]
        {
            Tile("H", 1, 0, false), Tile("Cl", 1, 6, false), Tile("Na", 1, 0, true), Tile("Mg", 2, 0, true),
            Tile("O", 2, 4, false), Tile("N", 3, 0, false), Tile("C", 4, 0, false)
        };
        var bin = new GameObject();
        bin.AddComponent<Garbage>();
        bin.transform.position = new Vector3(3, -2);
        scene.bar = new GameObject().AddComponent<MatchScreenWidth>().transform;
        scene.bar.position = new Vector3(0, 2.8f);
        scene.bar.localScale = new Vector3(1, 0.2f, 1);
        return scene;
    }

    private static GameObject Prefab(float scale)
    {
        var prefab = new GameObject { isPrefab = true };
        prefab.transform.localScale = new Vector3(scale, scale, scale);
        return prefab;
    }

    /// <summary>
    /// Applies one line and runs a frame: "X Y" moves the pointer (screen pixels), "X Y press" or
    /// "X Y release" also presses or releases the left button, "palette I" clicks palette button I,
    /// "key W" presses W. A line it cannot read runs no frame and gives false.
    /// </summary>
    public bool Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "palette" && int.TryParse(words[1], out int index)
            && index >= 0 && index < palette.thingsToInstantiate.Length)
        {
            palette.Instantiate(index);
        }
        else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out KeyCode key))
        {
            Input.PressKey(key);
        }
        else if ((words.Length == 2 || words.Length == 3 && (words[2] == "press" || words[2] == "release"))
            && float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
        {
            Input.mousePosition = new Vector3(x, y);
            if (words.Length == 3 && words[2] == "press")
                Input.PressMouse();
            else if (words.Length == 3)
                Input.ReleaseMouse();
        }
        else
        {
            return false;
        }
        Engine.Frame();
        return true;
    }

    /// <summary>
    /// One line a tile: symbol, world position, charge label when shown, partners and each
    /// electron's bond style; then the bar's width.
    /// </summary>
    public string Board()
    {
        var board = new StringBuilder();
        foreach (Element tile in UnityEngine.Object.FindObjectsOfType<Element>())
        {
            Vector3 p = tile.transform.position;
            board.AppendFormat(CultureInfo.InvariantCulture, "{0} at ({1:0.##}, {2:0.##})", tile.periodicElement, p.x, p.y);
            if (tile.ionicCharge.activeSelf)
                board.Append(" " + tile.ionicCharge.GetComponent<TextMesh>().text);
            board.Append(" partners [" + string.Join(" ", tile.elements.Select(e => e.periodicElement)) + "]");
            board.AppendLine(" electrons [" + string.Join(" ", tile.electrons.Select(e => e.bond)) + "]");
        }
        return board.Append("bar width " + bar.localScale.x).ToString();
    }
}
