/*
 * Plays Map04 in story mode and checks each mechanic as the hero runs through it. Each test waits
 * for the hero to pass a position, then reads the object's state. Play boots the game, marks the
 * tutorials seen, loads the map and lets it run for the given time. Get returns the first instance
 * of a component in the map, including inactive ones. The pause test also checks that the game
 * clock stops while a panel is open.
 */
using System;
using UnityEngine;
using Xunit;

// World02/Map04 from the left: lever, balk trap, shattering block, key, gate, portal up to the pipe, the pipe back to the vial.
public class MechanicsTests : TestGame
{
    static Transform hero => PlayerControler.self.transform;

    static void Play(float seconds)
    {
        TestGame.Start();
        foreach (string tutorial in new[] { "LeverTutorial", "GatekeyTutorial", "ShatteringBlocksTutorial" })
            PlayerData.SetFlagStatus(tutorial, true);
        Commands.Execute("scene LevelList");
        GameManager.self.LoadLevel("Map04", typeof(GameModeBaseStory));
        Host.Run(seconds);
    }

    static T Get<T>() where T : Component
    {
        // The true argument includes inactive children, so components on disabled objects are
        // found as well.
        return Scene.self.GetComponentInChildren<T>(true);
    }

    [Fact]
    public void TheLeversImpulseTurnsTheTrapInAndTheHeroPasses()
    {
        Play(1f);
        Lever lever = Get<Lever>();
        TrapBalk trap = Get<TrapBalk>();
        // The trap starts turned out at 270 degrees; the last argument compares to one decimal
        // place.
        Assert.Equal(270f, trap.modelTransform.localRotation.eulerAngles.z, 1);
        Assert.Equal(lever.connectionColor, trap.connectionColorBar.color);

        // Reaching x = 1 without dying means the lever's impulse turned the trap in to 0 degrees.
        RunUntil(() => hero.position.x > 1f);

        Assert.Equal(Lever.LeverState.On, lever.turnedState);
        Assert.Equal("in", lever.skeleton.AnimationName);
        Assert.Equal(0f, trap.modelTransform.localRotation.eulerAngles.z, 1);
        Assert.Null(UnityEngine.Object.FindObjectOfType<UISummaryScreenLooseStory>());
    }

    [Fact]
    public void TheTrapOutKillsTheHero()
    {
        Play(1f);
        // With the lever made noninteractable the trap stays out, and the hero dies just before
        // it, between x = -1 and 0.
        Get<Lever>().SetNoninteractable();

        RunUntil(() => UnityEngine.Object.FindObjectOfType<UISummaryScreenLooseStory>() != null);

        Assert.InRange(hero.position.x, -1f, 0f);
    }

    [Fact]
    public void TheShatteringBlockBreaksOnceTheHeroLeftIt()
    {
        Play(1f);
        ObstacleShatteringBlock block = Get<ObstacleShatteringBlock>();

        // At x = 1 the block must still be solid; it breaks only once the hero is past x = 2.
        RunUntil(() => hero.position.x > 1f);
        Assert.True(block.collisionBox.enabled);
        RunUntil(() => hero.position.x > 2f);

        Assert.False(block.collisionBox.enabled);
        Assert.False(block.modelIdle.gameObject.activeSelf);
        Assert.True(block.modelShattering.gameObject.activeSelf);
    }

    [Fact]
    public void TakingTheKeyOpensTheGate()
    {
        Play(1f);
        CollectableKey key = Get<CollectableKey>();
        ObstacleGate gate = Get<ObstacleGate>();
        Assert.True(gate.gameObject.activeSelf);

        // Collecting the key deactivates both the key and the gate.
        RunUntil(() => key.isCollected);

        Assert.False(gate.gameObject.activeSelf);
        Assert.False(key.gameObject.activeSelf);
    }

    [Fact]
    public void ThePortalCarriesTheHeroToItsEndPoint()
    {
        Play(1f);
        // Only the entrance portal has an endPoint set, so Array.Find picks it.
        Portal portal = Array.Find(Scene.self.GetComponentsInChildren<Portal>(), x => x.endPoint != null);

        RunUntil(() => hero.position.y > 0f);

        // The check uses exact equality, so the hero must be placed on the exit point, not moved
        // toward it.
        Assert.Equal(portal.endPoint.localExitPoint.position, hero.position);
    }

    [Fact]
    public void ThePipeTakesTheHeroFromItsRightEndToItsLeftEnd()
    {
        // After eight seconds the hero is already past x = -1.
        Play(8f);
        Assert.True(hero.position.x > -1f);

        // First waits for the hero at floor height left of 0, then for it to rise to y = 0.5. It
        // must end at (-4, 0.5) and be upright.
        RunUntil(() => Mathf.Abs(hero.position.y) < 0.01f && hero.position.x < 0f);
        RunUntil(() => hero.position.y > 0.49f);

        Assert.True(Vector3.Distance(new Vector3(-4f, 0.5f, 0f), hero.position) < 0.01f);
        Assert.Equal(0f, hero.rotation.eulerAngles.z);
    }

    [Fact]
    public void ThePauseStopsTheGamesClockEvenInThePipeAndItsPanelLeadsToTheMap()
    {
        Play(1f);
        RunUntil(() => PlayerControler.self.isGrounded);
        Commands.Execute("click PauseButton");
        Vector3 paused = hero.position;
        Commands.Execute("tap");
        Host.Run(1);
        Assert.Equal(paused, hero.position);
        // The tap during the pause must neither move the hero nor record a "JMP" event.
        Assert.Equal(0, PlayerData.GetEventSum("JMP", string.Empty));
        Commands.Execute("click ResumeButton");

        // Escape pauses the game once the hero is on the NonVolatileTriggers layer with x below 3.
        // For three seconds its position must not change, and TimeManager.timeScale must read 0.
        RunUntil(() => hero.gameObject.layer == LayerMask.NameToLayer("NonVolatileTriggers") && hero.position.x < 3f);
        Commands.Execute("key Escape");
        paused = hero.position;
        Host.Run(3);
        Assert.Equal(paused, hero.position);
        Assert.Equal(0f, TimeManager.timeScale);
        Commands.Execute("click ResumeButton");
        RunUntil(() => hero.position.x < 0f);

        Commands.Execute("click PauseButton");
        Commands.Execute("click PauseMapButton");
        Assert.NotNull(Find("WorldMapCanvas"));
    }

    [Fact]
    public void TheLightsRaysStopAtTheWalls()
    {
        Play(0.1f);
        CircleLightCaster light = Get<CircleLightCaster>();
        // Mesh vertices are local to the caster, so each magnitude is how far that ray reached.
        // One ray reaches the full range and two stop at 1.5 units, to two decimal places.
        Vector3[] vertices = light.meshFilter.mesh.vertices;

        Assert.Equal(light.range, vertices[1 + 27].magnitude, 2);
        Assert.Equal(1.5f, vertices[1 + 18].magnitude, 2);
        Assert.Equal(1.5f, vertices[1].magnitude, 2);
    }

    [Fact]
    public void TheBackgroundPlaneMixesTheTilesetsRoomColour()
    {
        Play(0.1f);
        BackgroundColorPlane plane = Get<BackgroundColorPlane>();
        Color room = TilesManager.self.GetActiveTileset().defaultRoomColor;
        Color color = plane.color;
        // The default mix adds the plane's colour to the tileset's room colour.
        Assert.Equal(room + color, plane.spriteRenderer.color);

        foreach (var (mode, expected) in new[] {
            (ColorMixMode.Substract, room - color), (ColorMixMode.Multiply, room * color),
            (ColorMixMode.Divide, new Color(room.r / color.r, room.g / color.g, room.b / color.b, room.a / color.a)), (ColorMixMode.None, room) })
        {
            plane.tilesetColorMixMode = mode;
            // Initialize is called after each mode change so the renderer's colour is recomputed.
            plane.Initialize();
            Assert.Equal(expected, plane.spriteRenderer.color);
        }
        // Without the tileset colour, the plane shows its own colour unmixed.
        plane.useDefaultTilesetColor = false;
        plane.Initialize();
        Assert.Equal(color, plane.spriteRenderer.color);
    }
}
