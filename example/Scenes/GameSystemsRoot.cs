/*
 * Builds the GameSystems root, which holds the managers marked to stay across scene loads. These
 * are the game manager, sound, localization, purchases, the mutation resolver, the level loader,
 * the time manager and a global canvas. It reads gameModePrefab and heroModels, so Boot must build
 * both before any scene calls BuildGameSystems. The name tables at the top decide how many sound
 * groups and clips are created.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public static partial class Game
{
    /// <summary>
    /// Each name becomes a sound effect group with two clips.
    /// </summary>
    static readonly string[] sfxGroupNames = {
        "ButtonClickNormal", "ButtonClickError", "ItemCollected", "VialCollected", "SummaryItemSpawned",
        "SummaryStampHit", "Shatter", "RobotSpeak", "PlayerJumpLanded", "LineShot", "ChangedDirection", "PlayerDeath"
    };

    /// <summary>
    /// Gameplay gets two clips and the other music groups get one each.
    /// </summary>
    static readonly string[] musicGroupNames = { "Preloader", "WorldMap", "Gameplay", "SummaryWin", "SummaryLoose" };

    static readonly string[] sfxClipNames = {
        "jump", "footstep_00", "footstep_01", "pipe_enter", "teleport_in", "teleport_out", "lever_activated"
    };

    static void BuildGameSystems()
    {
        // The root is made as a UI node and sized to screenSize like the canvases.
        GameObject root = UINode("GameSystems", null);
        ((RectTransform)root.transform).sizeDelta = screenSize;
        root.AddComponent<GameSystems>().doNotDestroyOnLoad = true;

        GameObject manager = Node("GameManager", root.transform);
        GameManager gameManager = manager.AddComponent<GameManager>();
        gameManager.avialableGameModes.Add(gameModePrefab);
        // These entries come from the assets Boot built earlier.
        gameManager.avialablePlayerModels.AddRange(heroModels);

        BuildSound(root.transform);
        BuildLocalization(root.transform);
        BuildIAPManager(root.transform);
        BuildMutationResolver(root.transform);
        Node("LevelLoader", root.transform, typeof(LevelLoader));
        Node("TimeManager", root.transform, typeof(TimeManager));
        BuildGlobalCanvas(root.transform);
    }

    static AudioClip Clip(string name)
    {
        return AudioClip.Create(name, 1f);
    }

    static SoundGroup Group(string name, int clipCount)
    {
        SoundGroup group = new SoundGroup();
        group.name = name;
        group.clips = new AudioClip[clipCount];
        for (int i = 0; i < clipCount; i++)
            group.clips[i] = Clip(name + "_" + i);
        return group;
    }

    static void BuildSound(Transform parent)
    {
        GameObject node = Node("Sound", parent);
        Sound sound = node.AddComponent<Sound>();

        AudioMixer mixer = new AudioMixer();
        mixer.name = "Mixer";
        sound.mixer = mixer;
        // All three groups belong to the same mixer.
        sound.master = new AudioMixerGroup(mixer) { name = "Master" };
        sound.sfx = new AudioMixerGroup(mixer) { name = "SFX" };
        sound.music = new AudioMixerGroup(mixer) { name = "Music" };

        sound.musicSource = Node("Music", node.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        sound.sfxSource = Node("SFX", node.transform, typeof(AudioSource)).GetComponent<AudioSource>();

        List<SoundGroup> groups = new List<SoundGroup>();
        foreach (string name in sfxGroupNames)
            groups.Add(Group(name, 2));
        sound.groups = groups.ToArray();

        List<SoundGroup> musicGroups = new List<SoundGroup>();
        foreach (string name in musicGroupNames)
            musicGroups.Add(Group(name, name == "Gameplay" ? 2 : 1));
        sound.musicGroups = musicGroups.ToArray();

        List<AudioClip> clips = new List<AudioClip>();
        foreach (string name in sfxClipNames)
            clips.Add(Clip(name));
        sound.clips = clips.ToArray();
    }

    /// <summary>
    /// Each entry carries an English and a Polish variation under the language IDs ENG and POL.
    /// </summary>
    static LocalizationManager.LocalisedDictionaryEntry LocalText(string id, string english, string polish)
    {
        LocalizationManager.LocalisedDictionaryEntry entry = new LocalizationManager.LocalisedDictionaryEntry();
        entry.ID = id;
        entry.variations.Add(new LocalizationManager.LocalisedTextVariation { languageID = "ENG", value = english });
        entry.variations.Add(new LocalizationManager.LocalisedTextVariation { languageID = "POL", value = polish });
        return entry;
    }

    static void BuildLocalization(Transform parent)
    {
        LocalizationManager localization = Node("LocalizationManager", parent).AddComponent<LocalizationManager>();

        List<LocalizationManager.Language> languages = localization.GetAllLanguages();
        // These IDs must match the languageID values that LocalText writes into every entry.
        languages.Add(new LocalizationManager.Language { ID = "ENG", systemLanguage = SystemLanguage.English });
        languages.Add(new LocalizationManager.Language { ID = "POL", systemLanguage = SystemLanguage.Polish });

        localization.dictionary.entries.Add(LocalText("SETTINGS", "SETTINGS", "USTAWIENIA"));
        localization.dictionary.entries.Add(LocalText("PAUSE", "PAUSE", "PAUZA"));
        localization.dictionary.entries.Add(LocalText("MUSIC", "MUSIC", "MUZYKA"));
        localization.dictionary.entries.Add(LocalText("SOUND", "SOUND", "DŹWIĘK"));
        // LEVEL_COMPLETE is the key used by the win panel's title.
        localization.dictionary.entries.Add(LocalText("LEVEL_COMPLETE", "LEVEL COMPLETE", "POZIOM UKOŃCZONY"));
    }

    static void BuildIAPManager(Transform parent)
    {
        IAPManager iap = Node("IAPManager", parent).AddComponent<IAPManager>();
        // Seven store product identifiers are set, one per field.
        iap.vialsPack1 = "com.elrolio.vials_pack_1";
        iap.vialsPack2 = "com.elrolio.vials_pack_2";
        iap.vialsPack3 = "com.elrolio.vials_pack_3";
        iap.noAdsID = "com.elrolio.no_ads";
        iap.allWorldsID = "com.elrolio.all_worlds";
        iap.allHeroesID = "com.elrolio.all_heroes";
        iap.allStuffID = "com.elrolio.all_stuff";
    }

    static void BuildMutationResolver(Transform parent)
    {
        MutationCharacterResolver resolver = Node("MutationCharacterResolver", parent).AddComponent<MutationCharacterResolver>();
        // In each row, the first two names become the entry's models and the third its outcome,
        // and each name is looked up through HeroModel.
        foreach (string[] mutation in heroMutations)
        {
            MutationEntry entry = new MutationEntry();
            entry.models = new List<PlayerModel> { HeroModel(mutation[0]), HeroModel(mutation[1]) };
            entry.outcome = HeroModel(mutation[2]);
            resolver.mutations.Add(entry);
        }
    }
}
