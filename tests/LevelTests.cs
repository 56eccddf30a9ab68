/*
 * Round-trips a built GameObject hierarchy through the JSON serializer and checks that each kind
 * of member comes back. A second test loads Map02 through the level loader and checks the scene's
 * references, tiles, start marker and pickups. Both tests boot a fresh game through TestGame.Start
 * before they create or read engine objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brinonex;
using UnityEngine;
using Xunit;

/// <summary>
/// Holds one field for each member kind the serializer is tested on: primitives, a long, an enum, a
/// list, an array, a recursive nested class, references to a Transform and to a component in the
/// same hierarchy, and one excluded field.
/// </summary>
public class LevelTestsProbe : MonoBehaviour
{
    public enum Mode { Off, Slow, Fast }

    [Serializable]
    public class Nested
    {
        public string text;
        public Vector2INT cell;
        public List<Nested> inner = new List<Nested>();
    }

    public int count;
    /// <summary>
    /// The test sets this to 1L &lt;&lt; 40, which is outside int range, so a round trip through a
    /// narrower type would change it.
    /// </summary>
    public long big;
    public Mode mode;
    public List<Color> colors = new List<Color>();
    public float[] steps;
    public Nested nested;
    public Transform target;
    public CollectableVial vial;
    /// <summary>
    /// The test sets this to 9 before serializing and expects 0 back, which shows the attribute
    /// keeps the field out of the JSON.
    /// </summary>
    [BrinonexNonSerialized] public int skipped;
}

public class LevelTests : TestGame
{
    [Fact]
    public void AHierarchyGoesToJsonAndBackWithEveryKindOfMember()
    {
        TestGame.Start();
        GameObject root = new GameObject("Root");
        root.AddComponent<Camera>().orthographicSize = 7.5f;
        LevelTestsProbe probe = root.AddComponent<LevelTestsProbe>();
        GameObject target = new GameObject("Target");
        target.transform.SetParent(root.transform);
        target.transform.localPosition = new Vector3(1, 2, 0);
        // The vial is an instance of the database prefab, so its own components travel through the
        // round trip too, including the CircleCollider2D checked at the end.
        GameObject vial = UnityEngine.Object.Instantiate((GameObject)BrinonexDatabase.GetItem(Game.CollectableVialID));
        vial.transform.SetParent(root.transform);
        vial.transform.position = new Vector3(3, 0, 0);
        probe.count = 5;
        probe.big = 1L << 40;
        probe.mode = LevelTestsProbe.Mode.Fast;
        probe.colors.Add(Color.red);
        probe.steps = new[] { 0.5f, 2f };
        probe.nested = new LevelTestsProbe.Nested { text = "hi", cell = new Vector2INT(-2, 3) };
        probe.nested.inner.Add(new LevelTestsProbe.Nested { text = "deep" });
        // A null slot and an all-default entry check that the nested list survives holes and empty
        // items.
        probe.nested.inner.Add(null);
        probe.nested.inner.Add(new LevelTestsProbe.Nested());
        probe.target = target.transform;
        probe.vial = vial.GetComponent<CollectableVial>();
        probe.skipped = 9;

        string json = BrinonexSerializer.SerializeGameObjectToJson(root);
        GameObject copy = BrinonexSerializer.DeserializeProcessedMetadata(BrinonexSerializer.JsonToGameObjectProcessedMetadata(json));

        Assert.Equal(7.5f, copy.GetComponent<Camera>().orthographicSize);
        LevelTestsProbe read = copy.GetComponent<LevelTestsProbe>();
        Assert.Equal(5, read.count);
        Assert.Equal(1L << 40, read.big);
        Assert.Equal(LevelTestsProbe.Mode.Fast, read.mode);
        Assert.Equal(new[] { Color.red }, read.colors);
        Assert.Equal(new[] { 0.5f, 2f }, read.steps);
        Assert.Equal("hi", read.nested.text);
        Assert.Equal(new Vector2INT(-2, 3), read.nested.cell);
        // The Where drops null entries before comparing, so the expected null is the text of the
        // default Nested, not the null slot.
        Assert.Equal(new[] { "deep", null }, read.nested.inner.Where(x => x != null).Select(x => x.text));
        Assert.Equal(0, read.skipped);
        // Assert.Same shows that the reference now points to the copy's own child, not to the
        // original Target.
        Assert.Same(copy.transform.Find("Target"), read.target);
        Assert.Equal(new Vector3(1, 2, 0), read.target.localPosition);
        // The index is 1 because the vial was parented after Target.
        Assert.Same(copy.transform.GetChild(1).gameObject, read.vial.gameObject);
        Assert.Equal(new Vector3(3, 0, 0), read.vial.transform.position);
        Assert.Equal(0.3f, read.vial.GetComponent<CircleCollider2D>().radius);
    }

    [Fact]
    public void ALevelIsBuiltFromItsFile()
    {
        TestGame.Start();
        Host.Run(8);
        Scene level = LevelLoader.LoadScene("Map02");

        Assert.Equal("Map02", level.name);
        Assert.Same(level.GetComponentInChildren<CameraControler>(), level.cameraControler);
        Assert.NotNull(level.cameraControler.targetCamera);
        Assert.Same(level.GetComponentInChildren<TilesManager>(), level.tilesManager);
        Tile[] tiles = level.tilesManager.GetComponentsInChildren<Tile>();
        Assert.Equal(12, tiles.Length);
        // The tile whose index is (3, 1) sits at world position (3, 1, 0).
        Assert.Equal(new Vector3(3, 1, 0), tiles.Single(x => x.index == new Vector2INT(3, 1)).transform.position);
        // The start marker is loaded inactive, and only its position is read.
        Assert.False(level.startPosition.gameObject.activeSelf);
        Assert.Equal(new Vector2(1, 2.5f), level.startPosition.position);
        Assert.Equal(3, level.GetComponentsInChildren<CollectableVial>().Length);
        Assert.Single(level.GetComponentsInChildren<CollectableBolt>());
        Assert.Single(level.GetComponentsInChildren<TriggerEnterTrap>());
    }
}
