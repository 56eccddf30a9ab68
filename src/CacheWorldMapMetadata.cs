/*
 * Reads every map asset of every story world and pulls its vial count, bolt count and collectable
 * NPC ID out of the map text on background threads, then writes the results into the world
 * settings. GetAction builds a fixed pool of parsers and deals the maps to them in round-robin
 * order, yielding once per world. It then starts each parser's thread and yields frames until
 * every parser reports full progress. Vial and bolt counts are written from the worker threads as
 * each map is parsed. NPC IDs are collected per parser and applied by DumpCharacters on the
 * coroutine's thread once all parsing is done, after which each thread is joined.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Brinonex;
using UnityEngine;

internal class CacheWorldMapMetadata : LoadingAction
{
    /// <summary>
    /// One map's raw text with its world and map position; ToString reports the length of the text
    /// rather than the text itself.
    /// </summary>
    class WorldData
    {
        public int worldIndex;
        public int mapIndex;
        public string source;
        public string mapName;

        public WorldData(int worldIndex, int mapIndex, string source, string mapName)
        {
            this.worldIndex = worldIndex;
            this.mapIndex = mapIndex;
            this.source = source;
            this.mapName = mapName;
        }

        public override string ToString()
        {
            return $"world={worldIndex} map={mapIndex} mapName={mapName} sourceLength={source.Length}";
        }
    }

    /// <summary>
    /// Pairs a map position with the prefab ID found in its text, held until DumpCharacters
    /// resolves it to a component.
    /// </summary>
    class CharacterInfo
    {
        public int worldIndex;
        public int mapIndex;
        public int characterPrefabID;

        public CharacterInfo(int world, int map, int prefabID)
        {
            worldIndex = world;
            mapIndex = map;
            characterPrefabID = prefabID;
        }
    }

    /// <summary>
    /// Owns one worker thread and its queue of maps. The queue must be filled with AddDataToParse
    /// before Start, because Start fixes the item count from it and the thread ends as soon as the
    /// queue is empty.
    /// </summary>
    class WorldDataParser
    {
        private Thread thread;
        public bool shouldStop = false;
        
        private Queue<WorldData> worldDatas = new Queue<WorldData>();
        private List<CharacterInfo> characters = new List<CharacterInfo>(); 
        
        private int itemsToParse = 0;
        private int itemsParsed = 0;
        
        public WorldDataParser()
        {
        }

        public void AddDataToParse(WorldData data)
        {
            worldDatas.Enqueue(data);
        }

        private void ParseData(WorldData data)
        {
            var vialsCount = GameModeBaseStoryWorldSettings.GetVialsCountFromText(data.source);
            var boltsCount = GameModeBaseStoryWorldSettings.GetBoltsCountFromText(data.source);
            var characterID = GameModeBaseStoryWorldSettings.GetCollectableNPCFromText(data.source);

            GameModeBaseStoryWorldSettings.OverrideMapVialsCount(data.worldIndex, data.mapIndex, vialsCount);
            GameModeBaseStoryWorldSettings.OverrideMapBoltsCount(data.worldIndex, data.mapIndex, boltsCount);

            // The NPC is only recorded here; looking up the prefab is left to DumpCharacters,
            // which runs from the coroutine rather than from this thread.
            characters.Add(new CharacterInfo(data.worldIndex, data.mapIndex, characterID));

            itemsParsed++;
        }

        private void Job()
        {
            // Leaves the loop either when Stop sets shouldStop or when the queue is drained, so
            // the thread never waits for more data.
            while (!shouldStop)
            {
                if (worldDatas.Count > 0)
                {
                    var data = worldDatas.Dequeue();
                    ParseData(data);
                }
                else
                {
                    break;
                }
            }
        }

        public float GetProgress()
        {
            // With nothing queued, progress is 0 before Start and 1 after it, so an idle parser
            // does not hold back AllWorkersFinished once started.
            if (itemsToParse == 0)
            {
                return thread != null ? 1f : 0f;
            }

            // Example: 3 of 4 maps parsed gives 0.75.
            return (float)itemsParsed / (float)itemsToParse;
        }

        public void Start()
        {
            // Fixes the denominator for GetProgress from the queue as it stands at this moment.
            itemsToParse = worldDatas.Count;
            itemsParsed = 0;
            
            DebugUtility.LogWithBrackets("Starting new data cacher with " + itemsToParse + " items to parse.");

            thread = new Thread(Job);
            thread.Start();
        }

        public void Stop()
        {
            // Sets the flag before joining, so Join waits for the thread to leave Job; in
            // GetAction the queue is already drained by then.
            shouldStop = true;

            if (thread != null)
            {
                thread.Join();
            }
        }

        public void DumpCharacters()
        {
            foreach (var character in characters)
            {
                CollectableNPC npc = null;
                var charObj = BrinonexDatabase.GetItem(character.characterPrefabID);

                // A null database result leaves npc null, and null is still written, so that map's
                // collectable NPC is overridden to none.
                if (charObj != null)
                {
                    var npcPrefab = charObj as GameObject;
                    npc = npcPrefab.GetComponent<CollectableNPC>();    
                }

                GameModeBaseStoryWorldSettings.OverrideMapCollectableNPC(character.worldIndex, character.mapIndex, npc);
            }
        }
    }
    
    List<WorldDataParser> parsers = new List<WorldDataParser>();

    /// <summary>
    /// Averages parser progress; for example, four parsers at 1, 1, 1 and 0.5 give 3.5 / 4 = 0.875.
    /// Before GetAction creates parsers the list is empty and progress is 0.
    /// </summary>
    public override float progress
    {
        get
        {
            if (parsers.Count == 0)
            {
                return 0f;
            }

            float sum = 0f;

            foreach (var parser in parsers)
            {
                sum += parser.GetProgress();
            }

            return sum / parsers.Count;
        }
    }

    public override bool isDone
    {
        get
        {
            return progress >= 1f;
        }
    }

    bool AllWorkersFinished()
    {
        foreach (var parser in parsers)
        {
            if (parser.GetProgress() < 1f)
            {
                return false;
            }
        }

        return true;
    }
    
    public override IEnumerator GetAction()
    {
        // Uses at least two parsers even on a single-core device, and otherwise one per reported
        // processor.
        int threadCount = Mathf.Max(2, Environment.ProcessorCount);
        int worldCount = ScriptableSingleton<GameModeBaseStoryWorldSettings>.self.worlds.Count;

        parsers = new List<WorldDataParser>(threadCount);
        
        for (int i = 0; i < threadCount; i++)
        {
            parsers.Add(new WorldDataParser());
        }

        int totalIndex = 0;
        
        for (int worldIndex = 0; worldIndex < worldCount; worldIndex++)
        {
            var worldPack = GameModeBaseStoryWorldSettings.GetWorld(worldIndex);
            var mapAssets = worldPack.GetMapAssets();

            for (int mapIndex = 0; mapIndex < mapAssets.Count; mapIndex++)
            {
                var mapAsset = mapAssets[mapIndex];
                var data = new WorldData(worldIndex, mapIndex, mapAsset.text, mapAsset.name);

                // Round-robin dealing across all worlds: with 4 parsers, maps numbered 0 to 9 go
                // to parsers 0,1,2,3,0,1,2,3,0,1, so parser 0 gets maps 0, 4 and 8.
                parsers[totalIndex % parsers.Count].AddDataToParse(data);

                totalIndex++;
            }

            // Yields once per world so that reading the map assets is spread over several frames.
            yield return null;
        }

        foreach (var parser in parsers)
        {
            parser.Start();
        }

        // Polls once per frame; this ends only when every parser's GetProgress reaches 1, which
        // requires every queued map to be parsed.
        while (!AllWorkersFinished())
        {
            yield return null;
        }
        
        foreach (var parser in parsers)
        {
            // Characters are applied before Stop; Stop then sets the flag and joins the finished
            // thread.
            parser.DumpCharacters();
            parser.Stop();
        }
    }
}
