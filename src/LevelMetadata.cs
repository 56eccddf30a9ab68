/*
 * Plain data record for one level; ToString prints name, indexes and collectable counts, leaving
 * out npcs, sceneMetadata and dataAsset.
 */
using Brinonex;
using System.Collections.Generic;
using UnityEngine;

public class LevelMetadata
{
    public string name;

    public int index;
    public int worldIndex;

    public int vialsCount;
    public int boltsCount;

    public List<CollectableNPC> npcs;
    public GameObjectMetadata sceneMetadata;

    public TextAsset dataAsset;

    public override string ToString()
    {
        return string.Format("LevelMetadata: name={0} index={1} worldIndex={2} vialsCount={3} boltsCount={4}",
            name, index, worldIndex,vialsCount, boltsCount); 
    }
}
