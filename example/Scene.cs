/*
 * Builds the game's objects in a set order after emptying the world. The event manager comes
 * first, so its Instance is set before the other scripts are added. AddComponent wakes a script at
 * once, so fields set on a script after adding it are not there for its Awake and OnEnable, only
 * for the Start that the single frame at the end runs.
 */
using System.Collections.Generic;
using System.Reflection;
using EZObjectPools;
using UnityEngine;
using ZennoVia.EnumList;

/// <summary>
/// The scene the engine would load, built by hand with blank placeholder art and sound, as the
/// scripts expect it. Building it empties the stand-in engine's world first.
/// </summary>
public class Scene
{
    /// <summary>
    /// Layer numbers for the rain and grass areas; the player gets masks of one bit each, so 8
    /// becomes 256, which OverlapCircle tests against 1 &lt;&lt; layer.
    /// </summary>
    private const int RainLayer = 8, GrassLayer = 9;

    public readonly M_SoundManager sound;
    public readonly O_Player player;
    public readonly EZObjectPool footPool;
    public readonly O_MusicBox musicBox;
    public readonly O_Map map;
    public readonly O_Enemy enemy;
    public readonly O_Object scenery;
    public readonly GameObject rain, grass, coffin;
    /// <summary>The events posted since the last Report: GAME_OVER, GAME_CLEAR, the subs, CREATE_ENEMY.</summary>
    public readonly List<string> posted = new List<string>();

    public Scene()
    {
        // Emptying the world first keeps the objects, touching pairs and clock of an earlier Scene
        // out of this one.
        Engine.Clear();
        var events = Add("M_EventManager", 0, 0).AddComponent<M_EventManager>();
        foreach (var type in new[] { EVENT_TYPE.GAME_OVER, EVENT_TYPE.GAME_CLEAR, EVENT_TYPE.APPEAR_CLOWN_SUB, EVENT_TYPE.APPEAR_CHILD_SUB, EVENT_TYPE.CREATE_ENEMY })
        {
            // Records each event as its name, followed by its param when there is one, for the
            // next Report.
            events.AddListener(type, (eventType, sender, param) => posted.Add(param == null ? $"{eventType}" : $"{eventType} {param}"));
        }

        sound = Add("M_SoundManager", 0, 0).AddComponent<M_SoundManager>();
        sound.footGroundSound = Sound(sound.gameObject, 0.5f);
        sound.footGrassSound = Sound(sound.gameObject, 0.4f);
        sound.footSnowSound = Sound(sound.gameObject, 0.6f);
        sound.footRainSound = Sound(sound.gameObject, 0.3f);
        sound.footWoodSound = Sound(sound.gameObject, 0.45f);

        // Area takes name, tag, layer, then centre x, y and box width, height: here a 1 by 1 box
        // tagged MusicBox at (0, 8).
        musicBox = Area("O_MusicBox", "MusicBox", 0, 0, 8, 1, 1).AddComponent<O_MusicBox>();
        musicBox.musicBox = Sound(musicBox.gameObject, 10f);
        musicBox.musicBox.volume = 0.5f;
        musicBox.musicBox.Play();

        // The player starts at the origin between rain at x -4 and grass at x 4, both 2 by 2 and
        // each on its own layer.
        rain = Area("Rain", "Untagged", RainLayer, -4, 0, 2, 2);
        grass = Area("Grass", "Untagged", GrassLayer, 4, 0, 2, 2);
        Area("Enemy1Sub", "Enemy1Sub", 0, 0, -4, 2, 2);
        Area("Enemy3Sub", "Enemy3Sub", 0, 0, -8, 2, 2);
        coffin = Area("Coffin", "coffin", 0, -8, 0, 1, 1);

        // The renderer is added before O_Object, so it already exists when that script's Awake and
        // OnEnable run.
        var scenerySprite = Add("O_Object", 0, 2);
        scenerySprite.AddComponent<SpriteRenderer>();
        scenery = scenerySprite.AddComponent<O_Object>();

        footPool = Add("FootPool", 0, 0).AddComponent<EZObjectPool>();
        // Twenty footprints: the pool hands out only inactive ones, so once all twenty are active
        // TryGetNextObject returns false.
        for (int i = 0; i < 20; ++i)
        {
            var foot = Add("O_Foot", 0, 0);
            // Deactivated before the script is added, so O_Foot does not wake until the pool
            // activates it.
            foot.SetActive(false);
            foot.AddComponent<SpriteRenderer>();
            foot.AddComponent<O_Foot>();
            footPool.objects.Add(foot);
        }

        var playerObject = Area("O_Player", "Player", 0, 0, 0, 0.5f, 0.5f);
        Add("PlayerSprite", 0, 0, playerObject.transform).AddComponent<SpriteRenderer>();
        var damagePanel = Add("DamagePanel", 0, 0);
        damagePanel.SetActive(false);
        // The player's Awake runs here with its fields still unset; they are all assigned before
        // its Start.
        player = playerObject.AddComponent<O_Player>();
        player.speed = 2f;
        player.anim = playerObject.AddComponent<Animator>();
        player.thisCol = playerObject.GetComponent<BoxCollider2D>();
        player.directionList = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        player.damagePanel = damagePanel;
        player.musicBox = musicBox.transform;
        player.footPool = footPool;
        player.rainLayer = 1 << RainLayer;
        player.grassLayer = 1 << GrassLayer;

        // Children in the order O_Map.Init reads them: pivot, top-left, bottom-right, zones, border.
        var mapObject = Add("O_Map", 11, 0);
        // Map corners (8, 4) and (14, -4) enclose a 6 by 8 area centred on (11, 0); the border
        // uses the same corners.
        Add("CenterPivot", 11, 0, mapObject.transform);
        Add("TopLeft", 8, 4, mapObject.transform);
        Add("BottomRight", 14, -4, mapObject.transform);
        var zones = Add("EnemyZones", 11, 0, mapObject.transform);
        Add("Zone0", 11, 0, zones.transform);
        var border = Add("Border", 11, 0, mapObject.transform);
        Add("BorderTopLeft", 8, 4, border.transform);
        Add("BorderBottomRight", 14, -4, border.transform);
        map = mapObject.AddComponent<O_Map>();
        map.Init();

        var enemyObject = Area("Enemy0", "Enemy0", 0, 11, 0, 1, 1);
        // The zone list is read only after Init, and the enemy moves onto its first zone.
        enemyObject.transform.position = map.createEnemyZoneList[0].position;
        Sound(enemyObject, 5f).Play();
        enemy = enemyObject.AddComponent<O_Enemy>();
        enemy.moveSpeed = 1f;
        enemy.Init(map.borderTopLeft, map.borderBottomRight);
        map.enemyList = new List<GameObject> { enemyObject };
        map.coffinList = new List<GameObject> { coffin };

        // The engine runs every Start before the first input arrives.
        Engine.RunFrame(0f);
    }

    /// <summary>Runs frames of 1/60 s for about that many seconds.</summary>
    public void Run(float seconds)
    {
        // The frame count is seconds times 60, rounded, so 0.5 runs 30 frames and 0.005 runs none.
        for (int frames = (int)System.Math.Round(seconds * 60); frames > 0; --frames)
        {
            Engine.RunFrame(1f / 60);
        }
    }

    public void Post(EVENT_TYPE eventType, object param = null) => M_EventManager.Instance.PostNotification(eventType, null, param);

    /// <summary>A script's private field, as the engine's inspector shows it.</summary>
    public static T Field<T>(object script, string name) =>
        (T)script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(script);

    /// <summary>
    /// Position is set before parenting and SetParent leaves it as is, so the given coordinates are
    /// world ones; a parent's later moves carry its children.
    /// </summary>
    private static GameObject Add(string name, float x, float y, Transform parent = null)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y);
        gameObject.transform.SetParent(parent);
        return gameObject;
    }

    private static GameObject Area(string name, string tag, int layer, float x, float y, float width, float height)
    {
        var gameObject = Add(name, x, y);
        gameObject.tag = tag;
        gameObject.layer = layer;
        gameObject.AddComponent<BoxCollider2D>().size = new Vector3(width, height);
        return gameObject;
    }

    private static AudioSource Sound(GameObject gameObject, float length)
    {
        var source = gameObject.AddComponent<AudioSource>();
        source.clip = new AudioClip(length);
        return source;
    }
}
