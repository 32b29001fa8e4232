/*
 * Runs the game's scripts through the example's Scene just as Program does, one input line a
 * frame, then checks the live tiles that FindObjectsOfType returns. Each test gets a freshly built
 * scene, and Play fails the test on any line Scene.Play cannot read. Spawn and Link stack these
 * lines into whole gestures: Spawn moves the pointer and clicks a palette button, and Link presses
 * at one point and releases at another on the next frame. Pixel arguments map to world units
 * through the stub camera: an 800 by 600 screen, centre at world (0, 0), 100 pixels a unit.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds the example's scene and plays input lines on it, as the example does.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, and Scene.Build starts with Engine.Reset, so no
    /// objects or static flags of the scripts carry over from one test to the next.
    /// </summary>
    private readonly Scene scene = Scene.Build();

    private void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.True(scene.Play(line), line);
        }
    }

    private void Link(string from, string to)
    {
        // The press frame lets the electron under the first point highlight itself. On the next
        // frame ReleaseMouse turns the held button into a one-frame release, so the electron under
        // the second point connects before Update clears the highlight. A release with no press
        // before it gives no release edge.
        Play(from + " press", to + " release");
    }

    private Element Spawn(int index, int x, int y)
    {
        Play(x + " " + y, "palette " + index);
        // Last is the new tile because FindObjectsOfType lists the oldest objects first.
        return Tiles().Last();
    }

    private static Element[] Tiles()
    {
        return UnityEngine.Object.FindObjectsOfType<Element>();
    }

    private static string Label(Element tile)
    {
        return tile.ionicCharge.activeSelf ? tile.ionicCharge.GetComponent<TextMesh>().text : null;
    }

    [Theory]
    [InlineData(0, "H", 1, 0)]
    [InlineData(1, "Cl", 1, 6)]
    [InlineData(3, "Mg", 2, 0)]
    [InlineData(4, "O", 2, 4)]
    [InlineData(5, "N", 3, 0)]
    [InlineData(6, "C", 4, 0)]
    public void SpawnedTileShowsItsSymbolAndTheElectronsAndDotsOfItsLayout(int index, string symbol, int electrons, int dots)
    {
        Element tile = Spawn(index, 400, 300);
        Assert.Equal(symbol, tile.myTextMesh.text);
        // Palette tiles and their electrons are prefabs, which are never live, so only the spawned
        // tile's electrons are found.
        Assert.Equal(tile.electrons, UnityEngine.Object.FindObjectsOfType<Electron>());
        Assert.Equal(electrons, tile.electrons.Select(e => e.transform.position).Distinct().Count());
        Assert.All(tile.electrons, e => Assert.Equal(tile.GetInstanceID(), e.elementID));
        // The dots, and the tile's own sprite.
        Assert.Equal(dots + 1, UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Length);
    }

    [Fact]
    public void DraggedTileFollowsThePointerAndStaysWhereReleasedWithoutGrabbingAnother()
    {
        Element h = Spawn(0, 200, 300);
        Element o = Spawn(4, 400, 300);
        Play("200 300 press", "300 300", "400 300", "500 400", "500 400 release", "200 200");
        // Pixel (500, 400) is world ((500 - 400) / 100, (400 - 300) / 100) = (1, 1), and pixel
        // (400, 300) is world (0, 0).
        Assert.Equal((1f, 1f), (h.transform.position.x, h.transform.position.y));
        Assert.Equal((0f, 0f), (o.transform.position.x, o.transform.position.y));
    }

    [Fact]
    public void TileReleasedOverTheBinIsGoneAndOneReleasedElsewhereStays()
    {
        Spawn(0, 200, 300);
        Element cl = Spawn(1, 400, 300);
        // Pixel (700, 100) is world (3, -2), the bin's position.
        Play("200 300 press", "700 100", "700 100 release");
        Assert.Equal(new[] { cl }, Tiles());
        Play("400 300 press", "500 200", "500 200 release");
        Assert.Equal(new[] { cl }, Tiles());
    }

    [Fact]
    public void KeyWLogsEachTilesChargeAndTheSharedFlags()
    {
        Spawn(0, 200, 300);
        var log = new StringWriter();
        Console.SetOut(log);
        Play("key W");
        Assert.Contains("H ionicCharge: 0", log.ToString());
        Assert.Contains("IsDrag: False | IsHighlight: False", log.ToString());
    }

    [Fact]
    public void BarMatchesTheScreenWidthAndSpriteFollowsItsTilesRenderer()
    {
        Element h = Spawn(0, 200, 300);
        Assert.Equal(800, scene.bar.localScale.x);
        SpriteRenderer sprite = UnityEngine.Object.FindObjectsOfType<FollowParentActive>().Single().GetComponent<SpriteRenderer>();
        h.GetComponent<MeshRenderer>().enabled = false;
        Play("200 300");
        Assert.False(sprite.enabled);
        h.GetComponent<MeshRenderer>().enabled = true;
        Play("200 300");
        Assert.True(sprite.enabled);
    }

    [Theory]
    [InlineData(0, 0, "265 325>465 325", Electron.Bond.Single)]
    [InlineData(6, 4, "282 300>335 300,200 382>465 300", Electron.Bond.Double)]
    [InlineData(5, 5, "282 300>318 300,200 382>400 382,118 300>482 300", Electron.Bond.Triple)]
    public void CovalentLinksBondBothTilesSingleDoubleOrTriple(int first, int second, string links, Electron.Bond bond)
    {
        Element a = Spawn(first, 200, 300);
        Element b = Spawn(second, 400, 300);
        string[] pairs = links.Split(',');
        foreach (string pair in pairs)
        {
            Link(pair.Split('>')[0], pair.Split('>')[1]);
        }
        Assert.Equal(Enumerable.Repeat(b, pairs.Length), a.elements);
        Assert.Equal(Enumerable.Repeat(a, pairs.Length), b.elements);
        Electron[] linked = a.electrons.Concat(b.electrons).Where(e => e.connectedElectron).ToArray();
        Assert.Equal(2 * pairs.Length, linked.Length);
        Assert.All(linked, e => Assert.Equal((bond, e), (e.bond, e.connectedElectron.connectedElectron)));
    }

    [Fact]
    public void IonicLinksShowTheChargeOnEachTile()
    {
        Element na = Spawn(2, 200, 300);
        Element cl = Spawn(1, 400, 300);
        // Pixel (265, 325) is world (-1.35, 0.25), which is 0.65 to the right of the Na tile at
        // (-2, 0). That lies outside the tile's own box, whose half-width is 0.5.
        Link("265 325", "465 325");
        Assert.Equal(("+1", "-1"), (Label(na), Label(cl)));
        Spawn(1, 200, 500);
        Spawn(1, 400, 500);
        Element mg = Spawn(3, 600, 500);
        Link("265 525", "682 532");
        Link("465 525", "682 467");
        Assert.Equal("+2", Label(mg));
    }

    [Fact]
    public void ReleaseOverAnElectronOfTheSameTileOrOneAlreadyLinkedBondsNothing()
    {
        Element c = Spawn(6, 200, 300);
        Element h = Spawn(0, 400, 300);
        Element other = Spawn(0, 400, 500);
        Link("282 300", "200 382");
        Assert.Empty(c.elements);
        Link("465 325", "282 300");
        // The carbon electron at 282 300 was linked on the line above, so Connect refuses this
        // second partner.
        Link("465 525", "282 300");
        Assert.Equal(new[] { h }, c.elements);
        Assert.Empty(other.elements);
        Assert.False(other.electrons[0].connectedElectron);
        Assert.False(State.isSomethingBeingHighlighted);
    }

    [Fact]
    public void DroppingABondedTileOnTheBinFreesItsPartner()
    {
        Spawn(2, 200, 300);
        Element cl = Spawn(1, 400, 300);
        Link("265 325", "465 325");
        Play("200 300 press", "700 100", "700 100 release", "400 300");
        Assert.Equal(new[] { cl }, Tiles());
        Assert.Empty(cl.elements);
        Electron electron = cl.electrons[0];
        // The cast lets the tuple compare the electron's link through the engine's destroyed-aware
        // bool, not by reference.
        Assert.Equal((false, cl.GetInstanceID(), Electron.Bond.None), ((bool)electron.connectedElectron, electron.elementID, electron.bond));
        Assert.Null(Label(cl));
    }
}
