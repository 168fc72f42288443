/*
 * Runs small console-style scenes (name generator, map export, fixed-step logic, a nav-mesh
 * walker) through Host.Start and Host.Step and checks what lands in Engine.log. Each Step string
 * gives a frame count, then the keys held or settings such as dt= for those frames, and the frame
 * counts here rely on a dt= setting staying in force for later steps. The tests share static
 * Engine state and add scenes to Engine.scenes, so parallel test runs are turned off for the whole
 * assembly.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ConsoleJobsTests
{
    [Fact]
    public void NpcNamesAreTwoWordsOfConsonantVowelSyllables()
    {
        Host.Start("npc");
        // Three of the five steps hold Space, and exactly three names are expected in the log.
        foreach (string step in new[] { "1", "1 Space", "1", "1 Space", "1 Space" })
        {
            Host.Step(step);
        }
        Assert.Equal(3, Engine.log.Count);
        // A syllable is one of six consonant pairs or a single consonant, followed by a vowel;
        // each name needs two words of two or three syllables each, so "shamo tiku" matches as
        // sha+mo and ti+ku.
        var syllable = "((sh|ph|tr|pl|gr|fr)|[qwrtypsdfghjklzxcvbnm])[aeiou]";
        Assert.All(Engine.log, name => Assert.Matches("^(" + syllable + "){2,3} (" + syllable + "){2,3}$", name));
    }

    [Fact]
    public void MapExportSerializesBlocksAndThings()
    {
        Host.Start("mapexport");
        Host.Step("1");
        // Reads the private xmlMapData field by reflection, so renaming that field in XMLWriter
        // breaks this test; the only log line must be the length of that text.
        string xml = (string)typeof(XMLWriter).GetField("xmlMapData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .GetValue(Host.Find("Map").GetComponent<XMLWriter>());
        Assert.Equal(xml.Length.ToString(), Engine.log.Single());
        var map = (MapData)new XmlSerializer(typeof(MapData)).Deserialize(new StringReader(xml));
        // The three blocks must come back in scene order, with the second at x = 2 and a red value
        // of 0.5, and the two things must come back with types 1 and 2.
        Assert.Equal(new[] { "solid", "ice", "bouncy" }, map.blockData.Select(b => b.properties));
        Assert.Equal(2f, map.blockData[1].position.x);
        Assert.Equal(0.5f, map.blockData[1].color.r);
        Assert.Equal(new[] { 1, 2 }, map.objectData.Select(o => o.type));
    }

    [Fact]
    public void MapExportGrowsWithABlockAndReportsABadThing()
    {
        // Registers a scene that builds the normal export scene plus one more block-tagged object
        // with a Renderer; Engine.scenes is shared across tests, so each variant uses its own key.
        Engine.scenes["mapexport+"] = () => { Scenes.MapExport(); Host.Add<Renderer>(Host.Make("extra", 9, 0, 0, tag: "block")); };
        Host.Start("mapexport+");
        Host.Step("1");
        int longer = int.Parse(Engine.log.Single());
        Host.Start("mapexport");
        Host.Step("1");
        // Both runs log only the XML length, so the extra block must make the text strictly
        // longer.
        Assert.True(longer > int.Parse(Engine.log.Single()));

        // Adding a thing named door must make the export log an error starting with
        // FormatException instead of a length.
        Engine.scenes["mapexport!"] = () => { Scenes.MapExport(); Host.Make("door", 0, 0, 0, tag: "thing"); };
        Host.Start("mapexport!");
        Host.Step("2");
        Assert.StartsWith("Error: FormatException", Engine.log.Single());
    }

    [Theory]
    [InlineData("dt=0.016666668", 500)]
    [InlineData("dt=0.05", 167)]
    [InlineData("dt=0.005", 1667)]
    public void LogicRunsFiveHundredFixedStepsWhateverTheFrameTime(string dt, int frames)
    {
        Host.Start("logic");
        // The loop then steps single frames at this dt until the result line appears.
        Host.Step("1 " + dt);
        while (Engine.log.Count == 0)
        {
            Host.Step("1");
        }
        // The expected counts equal 500 steps of 1/60 s (8.33 s) divided by dt: 8.33 / 0.05 ≈ 167
        // and 8.33 / 0.005 ≈ 1667, with two frames of slack either way.
        var m = Regex.Match(Engine.log.Single(), @"^Frames: (\d+) Logic iterations: 500 Time: ([\d.]+)$");
        Assert.InRange(int.Parse(m.Groups[1].Value), frames - 2, frames + 2);
        // About 0.5 units per logic step over 500 steps puts the object near x = 250 whatever the
        // frame time.
        Assert.InRange(Host.Find("Logic").transform.position.x, 250f, 251.5f);
    }

    [Fact]
    public void NavMeshAgentFollowsTheKeysAlongTheFacing()
    {
        Host.Start("navmesh");
        Host.Step("3 W");
        // After three frames holding W, the last logged vector is 3.5 along x; the 0.11 to 0.12
        // range is about two frames at 3.5 per second and 1/60 s (0.117).
        Assert.Equal("(3.5, 0.0, 0.0)", Engine.log.Last());
        Assert.InRange(Host.Find("Walker").transform.position.x, 0.11f, 0.12f);
        Host.Step("2 D");
        // D gives the same speed along -z, and with no key held the logged vector drops to zero.
        Assert.Equal("(0.0, 0.0, -3.5)", Engine.log.Last());
        Host.Step("2");
        Assert.Equal("(0.0, 0.0, 0.0)", Engine.log.Last());
    }
}
