/*
 * Feeds a highlight shader with up to 16 circular spots in viewport space through global shader
 * properties, updated every frame. Each spot's intensity pulses over unscaled time. On each
 * enable, alphaMultiplier fades from 0 to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ImageEffectHighlighter : ImageEffect
{
    [System.Serializable]
    public struct HighlighterEntry
    {
        public Vector2 position;
        public float radius;
        public float intensity;
    }

    private const int maxHighlightPositions = 16;
    private float time = 0;
    public List<HighlighterEntry> entries = new List<HighlighterEntry>();
    public float flashingSpeed = 1;

    protected void Awake()
    {
        // The material is built from a shader looked up by name, replacing any material assigned
        // to the component.
        effectMaterial = new Material(Shader.Find("ImageEffects/Highlighter"));
    }

    List<Vector4> GenerateHighlightVectorList()
    {
        var result = new List<Vector4>();

        foreach (var entry in entries)
        {
            var pos = entry.position;
            // t runs from 0 to 1 along the sine, so intensity swings between 75% and 100% of its
            // base. For example, 1.25 pulses between 0.9375 and 1.25.
            float t = (Mathf.Sin(time * flashingSpeed) + 1f) / 2f;
            float intensity = Mathf.Lerp(0.75f * entry.intensity, entry.intensity, t);
            result.Add(new Vector4(pos.x, pos.y, entry.radius, intensity));

        }


        return result;
    }

    void UpdateShaderValues()
    {
        var vectors = GenerateHighlightVectorList();
        Shader.SetGlobalInt("highlightPositionsCount", vectors.Count);

        if(targetCamera)
        {
            Shader.SetGlobalFloat("cameraAspect", targetCamera.aspect);
        }

        if(vectors.Count > 0)
        {
            // The list is padded to 16 with zero vectors so the global array always has the same
            // length. Unity cannot resize a global array after it is first set. With no entries
            // the array is not set and the count is 0.
            while(vectors.Count < maxHighlightPositions)
                vectors.Add(Vector4.zero);
            Shader.SetGlobalVectorArray("highlightPositions", vectors);
        }
    }

    void Update()
    {
        // Unscaled time keeps the pulse going while Time.timeScale is 0.
        time += Time.unscaledDeltaTime;

        UpdateShaderValues();
    }

    public void AddHighlightPoint(HighlighterEntry entry)
    {
        entries.Add(entry);
    }

    /// <summary>
    /// Uses unscaled time, so the 0.125 s fade also finishes while the game is paused.
    /// </summary>
    IEnumerator FadeIn()
    {
        float time = 0;
        float duration = 0.125f;

        while(time < duration)
        {
            time = Mathf.MoveTowards(time, duration, Time.unscaledDeltaTime);

            Shader.SetGlobalFloat("alphaMultiplier", time / duration);

            yield return null;
        }
    }

    void OnEnable()
    {
        StartCoroutine(FadeIn());
    }

    public Vector2 WorldToViewportPosition(Vector3 worldPosition)
    {
        return targetCamera.WorldToViewportPoint(worldPosition);
    }

    public void AddHighlightPoint(Vector2 viewportPosition, float radius = 0.1f, float intensity = 1.25f)
    {
        HighlighterEntry entry = new HighlighterEntry();

        entry.position = viewportPosition;
        entry.radius = radius;
        entry.intensity = intensity;

        AddHighlightPoint(entry);
    }
}
