// Plays Unity's part for the scenes: builds what the boot scene, the main menu, each level and the
// tutorial hold, and the prefabs and clips that Resources serves, with the values that the
// Inspector would set. Art and sound are blank placeholders.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VacuumShaders.LowPolyMeshGenerator;

/// <summary>
/// Holds one builder per scene; each one creates the scene's objects in code and wires the buttons
/// to the game's handlers, naming each button as Program clicks it.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Order matters: a world's index is its World.Id, its price factor and the base of its level
    /// numbers.
    /// </summary>
    public static readonly string[] Worlds = { "Forest", "Desert" };

    public static void Register()
    {
        // Keyed by scene name, so these strings must match the names passed to
        // SceneManager.LoadScene.
        Host.scenes["Boot"] = Boot;
        Host.scenes["MainMenu"] = MainMenu;
        Host.scenes["Tutorial"] = Tutorial;
        // Level1 to Level6 share one builder, so every level scene is the same; what differs
        // between levels is only the Level data held by the menu's level buttons.
        for (int i = 1; i <= 6; i++)
            Host.scenes["Level" + i] = Level;
        // Each Resources path gets a factory, and Resources.Load finds the object under the same
        // path.
        Host.Asset("Weapons/Sword", () =>
        {
            GameObject g = new GameObject("Sword");
            g.AddComponent<WeaponTrigger>().DistanceForDistantAttack = 2.5f;
            g.AddComponent<Collider>();
            return g;
        });
        Host.Asset("DamageText", () =>
        {
            GameObject g = new GameObject("DamageText");
            g.AddComponent<TextMesh>();
            g.AddComponent<DamageTextBehaviour>().t = 0.25f;
            return g;
        });
        Host.Asset("Effects/Fire", () => new GameObject("FireEffect"));
        Host.Asset("Effects/Ice", () => new GameObject("IceEffect"));
        Host.Asset("CanvasWinner", () => EndScreen("CanvasWinner", true));
        Host.Asset("CanvasLoser", () => EndScreen("CanvasLoser", false));
        Host.Asset("Pause", () =>
        {
            GameObject g = new GameObject("Pause");
            PauseUI ui = g.AddComponent<PauseUI>();
            ButtonOn("Resume", g, ui.Resume);
            ButtonOn("Restart", g, ui.Restart);
            ButtonOn("Menu", g, ui.Menu);
            return g;
        });
        // C# gives each foreach pass its own clip variable, so every factory names its own clip.
        // Music/0 sits under Audios/Music, which Level loads as the soundtrack.
        foreach (string clip in new[] { "Swishes/0", "Swishes/1", "Damage/0", "Roll/0", "Music/0" })
            Host.Asset("Audios/" + clip, () => AudioClip.Create(clip, 1, 1, 44100, false));
    }

    // The gesture that names each spell, as the spell's animator trigger.
    public static GesturePattern[] Patterns()
    {
        // Fire is a V: down from (0,100) to (50,0) and back up. Ice runs right along the top, down
        // the diagonal and right along the bottom. Only the shapes matter, since strokes are
        // resized before they are compared.
        return new[]
        {
            new GesturePattern("Fire", new Vector2(0, 100), new Vector2(50, 0), new Vector2(100, 100)),
            new GesturePattern("Ice", new Vector2(0, 100), new Vector2(100, 100), new Vector2(0, 0), new Vector2(100, 0))
        };
    }

    static void Boot()
    {
        // The boot scene holds only the GameController object with its player and enemy setups,
        // its level database and its ad control.
        GameObject g = new GameObject("GameController");
        GameController game = g.AddComponent<GameController>();
        game.player = new PlayerSetup { weapon = "Weapons/Sword", stamina = 100 };
        game.enemy = new EnemySetup { hp = 60 };
        game.database = g.AddComponent<LevelsDataBase>();
        g.AddComponent<AdControl>();
    }

    static void MainMenu()
    {
        GameObject canvas = new GameObject("Canvas");
        MainMenuBehaviour menu = canvas.AddComponent<MainMenuBehaviour>();
        // Only the main panel starts active.
        menu.main = Panel("Main", canvas, true);
        menu.world = Panel("WorldsPanel", canvas, false);
        menu.shop = Panel("Shop", canvas, false);
        menu.settings = Panel("Settings", canvas, false);
        menu.about = Panel("About", canvas, false);
        menu.goldText = Child("Gold", canvas).AddComponent<Text>();
        ButtonOn("Play", menu.main, menu.ShowWorlds);
        ButtonOn("AboutButton", menu.main, menu.ShowAbout);
        ButtonOn("ShopButton", menu.main, menu.OpenShop);
        ButtonOn("TutorialButton", menu.main, menu.Tutorial);
        ButtonOn("Quit", menu.main, menu.Quit);
        ButtonOn("Back", menu.about, menu.ReturnToMain);
        ButtonOn("BackToMain", menu.world, menu.ReturnToMain);
        // Each world gets an inactive panel tagged Worlds, holding three level buttons and a back
        // button.
        for (int w = 0; w < Worlds.Length; w++)
        {
            World world = new World { Id = w };
            GameObject levels = Panel("Levels" + w, canvas, false);
            levels.tag = "Worlds";
            ButtonOn("BackToWorlds" + w, levels, menu.ReturnToWorlds);
            for (int l = 1; l <= 3; l++)
            {
                GameObject b = Child(l.ToString(), levels);
                b.AddComponent<Image>();
                b.AddComponent<Button>();
                LevelSelectionButton level = b.AddComponent<LevelSelectionButton>();
                level.playerWeapon = "Weapons/Sword";
                level.Id = Child("Id", b).AddComponent<Text>();
                level.hp = Child("Hp", b).AddComponent<Text>();
                level.attack = Child("Attack", b).AddComponent<Text>();
                // Numbers levels across worlds: Forest holds 1 to 3, Desert 4 to 6 (w = 1, l = 1
                // gives 4). Level 1 has weapon attack 8 and enemy hp 60; level 6 has 18 and 160.
                // levelName matches a registered scene.
                int n = w * 3 + l;
                level.level = new Level
                {
                    levelName = "Level" + n, weaponAttack = 6 + 2 * n, world = world,
                    enemy = new EnemySetup { hp = 40 + 20 * n, attackDelay = 2, attackThreshold = 0.5f, avoidChance = 20, attackChance = 40 }
                };
            }
            // The world button lives on the worlds panel under the world's name, which is what
            // Click("Forest") finds.
            GameObject g = Child(Worlds[w], menu.world);
            g.AddComponent<Image>();
            g.AddComponent<Button>();
            Child("Label", g).AddComponent<Text>();
            WorldSelectionButton button = g.AddComponent<WorldSelectionButton>();
            button.world = world;
            button.levels = levels;
            // Forest costs 0 and Desert 300.
            button.cost = 300 * w;
            // Five star sprites, named Star0 to Star4.
            button.stars = Sprites(5);
            button.locked = Blank();
            button.unlocked = Blank();
        }
        GameObject sound = Child("Sound", canvas);
        sound.AddComponent<Image>();
        sound.AddComponent<Button>();
        SoundButton soundButton = sound.AddComponent<SoundButton>();
        soundButton.soundOn = Blank();
        soundButton.soundOff = Blank();
    }

    static void Level()
    {
        // Tagged MainCamera so that Camera.main finds it.
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 2, -6);
        camera.AddComponent<Camera>();
        MyCameraController follow = camera.AddComponent<MyCameraController>();
        camera.AddComponent<FPSDisplay>();
        PlayerCombatBehaviour player = Fighter<PlayerCombatBehaviour>("Player", -1.5f);
        AICombatBehaviour enemy = Fighter<AICombatBehaviour>("Enemy", 1.5f);
        // Must follow both Fighter calls, since each fighter needs the other to exist.
        Face(player, enemy);
        player.gameObject.AddComponent<CharacterFingerInput>();
        // LookTarget is made by Fighter, so the camera can be pointed only after the player
        // exists.
        follow.cameraLook = player.cameraLookTarget.gameObject;
        // The player is named Player, so ButtonOn puts the Attack button on a new child.
        ButtonOn("Attack", player.gameObject, player.GetComponent<CharacterFingerInput>().OnAttackButtonPress);
        GestureArea();
        GameObject start = new GameObject("Fight");
        // The object already bears the button's name, so ButtonOn puts the Button on it instead of
        // on a child; the same holds for PauseButton.
        ButtonOn("Fight", start, start.AddComponent<SceneStart>().play);
        GameObject pause = new GameObject("PauseButton");
        ButtonOn("PauseButton", pause, pause.AddComponent<PauseUI>().Pause);
        GameObject music = new GameObject("Music");
        MusicAndSound track = music.AddComponent<MusicAndSound>();
        track.audio = music.AddComponent<AudioSource>();
        // Gets every clip whose path begins with Audios/Music/, which here is only Music/0.
        track.music = Resources.LoadAll<AudioClip>("Audios/Music");

        // Everything from here to the hero model feeds the low-poly generators, which share this
        // one vertex-colour material.
        Material vertexColor = new Material(Shader.Find("VertexColor"));
        GameObject rock = new GameObject("Rock");
        rock.AddComponent<MeshFilter>().sharedMesh = Pyramid();
        rock.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { color = new Color(0.5f, 0.4f, 0.3f, 1) };
        Runtime_LowPolyMesh lowPoly = rock.AddComponent<Runtime_LowPolyMesh>();
        lowPoly.vertexColorMaterial = vertexColor;
        GameObject ground = new GameObject("Ground");
        Terrain terrain = ground.AddComponent<Terrain>();
        // Setting heightmapResolution reallocates the height array, so it must come before
        // SetHeights or the heights are lost. Here 5 gives a 5 by 5 grid.
        terrain.terrainData = new TerrainData { heightmapResolution = 5, size = new Vector3(40, 2, 40) };
        // Heights are indexed [y, x]. The 1 at the centre, scaled by size.y = 2, makes a peak 2
        // units high, with the edges at 0 or 0.1.
        terrain.terrainData.SetHeights(0, 0, new float[,] { { 0, 0.1f, 0.2f, 0.1f, 0 }, { 0, 0.3f, 0.5f, 0.3f, 0 }, { 0.1f, 0.4f, 1, 0.4f, 0.1f }, { 0, 0.3f, 0.5f, 0.3f, 0 }, { 0, 0, 0.1f, 0, 0 } });
        Runtime_LowPolyTerrain lowPolyTerrain = ground.AddComponent<Runtime_LowPolyTerrain>();
        lowPolyTerrain.targetTerrain = terrain;
        lowPolyTerrain.lowPolyOptions = new LowPolyTerrainOptions { chunkCount = 2 };
        lowPolyTerrain.vertexColorMaterial = vertexColor;
        GameObject props = new GameObject("Props");
        // Two props at x 0 and 5, each 8 units ahead, both children of Props, which the mesh
        // combiner below gathers through its transform.
        for (int i = 0; i < 2; i++)
        {
            GameObject prop = Child("Prop" + i, props);
            prop.transform.localPosition = new Vector3(5 * i, 0, 8);
            prop.AddComponent<MeshFilter>().sharedMesh = Pyramid();
        }
        Runtime_MeshCombine combine = new GameObject("CombinedProps").AddComponent<Runtime_MeshCombine>();
        combine.meshfilterCollection = props.transform;
        combine.lowPolyOptions = new LowPolyMeshOptions();
        combine.vertexColorMaterial = vertexColor;
        GameObject hero = new GameObject("HeroModel");
        SceneSetup setup = hero.AddComponent<SceneSetup>();
        setup.renderer = hero.AddComponent<SkinnedMeshRenderer>();
        setup.mesh = Pyramid();
    }

    static void Tutorial()
    {
        PlayerCombatBehaviour player = Fighter<PlayerCombatBehaviour>("Player", -1.5f);
        AICombatBehaviour enemy = Fighter<AICombatBehaviour>("Enemy", 1.5f);
        Face(player, enemy);
        player.weaponObject = Resources.Load<GameObject>("Weapons/Sword");
        // currentHp gets a boxed int and the other two a boxed float, since SetValue needs a value
        // of a type the field takes.
        foreach (string field in new[] { "currentHp", "currentStamina", "currentSpellPoints" })
            Set(player.status, field, field == "currentHp" ? (object)100 : 100f);
        TutorialInputCheck check = player.gameObject.AddComponent<TutorialInputCheck>();
        check.combat = player;
        check.magicTriggers = new[] { "Fire", "Ice" };
        // Each action waits for one trigger and owns a hidden prompt panel on the player named
        // after it, e.g. PromptRoll_L.
        check.actions = new[] { "Roll_L", "Roll_R", "Roll_B", "Attack", "Fire" }
            .Select(t => new TutorialInputCheck.Action { trigger = t, UI = Panel("Prompt" + t, player.gameObject, false) }).ToArray();
        player.gameObject.AddComponent<TutorialInputController>().tutorial = check;
        GestureArea();
    }

    // A fighter at z facing the other one; the player's weapon comes from the level, except in the
    // tutorial.
    static T Fighter<T>(string name, float z) where T : CombatBehaviour
    {
        GameObject g = new GameObject(name);
        // The player is placed at z -1.5 and the enemy at 1.5, so they start 3 units apart.
        g.transform.position = new Vector3(0, 0, z);
        g.AddComponent<Animator>();
        g.AddComponent<AudioSource>();
        g.AddComponent<Collider>();
        T combat = g.AddComponent<T>();
        combat.numberOfFarAttacks = 2;
        combat.numberOfCloseAttacks = 2;
        combat.weaponSlot = Child("Hand", g).transform;
        combat.damageText = Resources.Load<GameObject>("DamageText");
        combat.damagetextInstantiatePos = Child("DamagePoint", g).transform;
        InGameUI ui = Child("HUD", g).AddComponent<InGameUI>();
        ui.hp = Child("HpBar", ui.gameObject).AddComponent<Image>();
        ui.stamina = Child("StaminaBar", ui.gameObject).AddComponent<Image>();
        ui.spellL = Child("SpellBarL", ui.gameObject).AddComponent<Image>();
        ui.spellR = Child("SpellBarR", ui.gameObject).AddComponent<Image>();
        ui.canSpell = new Color(0, 0.5f, 1, 1);
        ui.cannotSpell = new Color(0.5f, 0.5f, 0.5f, 1);
        // The same component is stored on the fighter and filled in below.
        CombatStatus status = combat.status = g.AddComponent<CombatStatus>();
        status.maxHp = 100;
        status.maxStamina = 100;
        status.maxSpellPoints = 100;
        status.spellPointsPerSecond = 20;
        status.spellPointsUpdateOffset = 1;
        status.StaminaAttack = 20;
        status.StaminaRoll = 15;
        // A fresh event, so that listeners can be added to it.
        status.OnDeath = new UnityEvent();
        // These two fields are private, so they go through Set, as the serializer would fill them.
        Set(status, "staminaPerSecond", 10f);
        Set(status, "staminaUpdateOffset", 1f);
        CharacterMovement movement = g.AddComponent<CharacterMovement>();
        movement.thisPostion = g.transform;
        movement.distanceToKeep = 3;
        // Chained assignment: both offsets become 0.5.
        movement.distanceOffsetUp = movement.distanceOffsetDown = 0.5f;
        if (combat is PlayerCombatBehaviour player)
        {
            player.waitingTime = 1.5f;
            player.slowDownFactor = 0.2f;
            player.cameraPosition = Child("CameraAnchor", g).transform;
            // Places the camera anchor 2 units up and 4 behind the player.
            player.cameraPosition.localPosition = new Vector3(0, 2, -4);
            player.cameraLookTarget = Child("LookTarget", g).transform;
            Transform spellPoint = Child("SpellPoint", g).transform;
            // Spell names match the gesture ids from Patterns and the tutorial's magic triggers.
            player.spells = new[]
            {
                new Spell { name = "Fire", prefab = Resources.Load<GameObject>("Effects/Fire"), position = spellPoint, delayInstantiate = 0.3f, delayDamage = 0.8f },
                new Spell { name = "Ice", prefab = Resources.Load<GameObject>("Effects/Ice"), position = spellPoint, delayInstantiate = 0.2f, delayDamage = 0.6f }
            };
        }
        if (combat is AICombatBehaviour ai)
            ai.avoidNames = new[] { "Roll_L", "Roll_R", "Roll_B" };
        return combat;
    }

    /// <summary>
    /// Links both ways: each fighter's enemy and each movement target point at the other one.
    /// </summary>
    static void Face(CombatBehaviour a, CombatBehaviour b)
    {
        a.enemy = b;
        b.enemy = a;
        a.GetComponent<CharacterMovement>().Target = b.transform;
        b.GetComponent<CharacterMovement>().Target = a.transform;
    }

    static void GestureArea()
    {
        GameObject area = new GameObject("GestureArea");
        area.AddComponent<Image>();
        area.AddComponent<DragDetector>().patterns = Patterns();
    }

    /// <summary>
    /// Winner and loser screens have the same parts; only didPlayerWin differs.
    /// </summary>
    static GameObject EndScreen(string name, bool won)
    {
        GameObject g = new GameObject(name);
        EndLevelUI ui = g.AddComponent<EndLevelUI>();
        ui.didPlayerWin = won;
        ui.gold = Child("Gold", g).AddComponent<Text>();
        ui.bonusValueText = Child("BonusValue", g).AddComponent<Text>();
        // bonusButton is the Bonus child itself, since the Button component lives there.
        ui.bonusButton = ButtonOn("Bonus", g, ui.Bonus).gameObject;
        ui.star = Child("Star", g).AddComponent<Image>();
        // Star0 to Star2, whose index FindStar reads.
        ui.stars = Sprites(3);
        ButtonOn("NextMap", g, ui.NextMap);
        ButtonOn("Restart", g, ui.Restart);
        ButtonOn("Menu", g, ui.Menu);
        return g;
    }

    /// <summary>
    /// Four vertices, with the apex at index 0 over a triangular base, and four triangles of three
    /// indices each.
    /// </summary>
    static Mesh Pyramid()
    {
        return new Mesh
        {
            name = "Pyramid",
            vertices = new[] { new Vector3(0, 1, 0), new Vector3(-1, 0, -1), new Vector3(1, 0, -1), new Vector3(0, 0, 1) },
            triangles = new[] { 0, 2, 1, 0, 3, 2, 0, 1, 3, 1, 2, 3 }
        };
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject g = new GameObject(name);
        // Passing false keeps the new child's local position at zero under its parent.
        g.transform.SetParent(parent.transform, false);
        return g;
    }

    static GameObject Panel(string name, GameObject parent, bool active)
    {
        GameObject g = Child(name, parent);
        g.SetActive(active);
        return g;
    }

    static Button ButtonOn(string name, GameObject parent, UnityAction click)
    {
        // A parent that already has the button's name takes the Button itself; otherwise a child
        // with that name is made.
        Button b = (parent.name == name ? parent : Child(name, parent)).AddComponent<Button>();
        b.onClick.AddListener(click);
        return b;
    }

    /// <summary>
    /// A 1 by 1 sprite, since no art is needed.
    /// </summary>
    static Sprite Blank() { return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f)); }

    static Sprite[] Sprites(int count)
    {
        // Each sprite is named Star plus its index.
        return Enumerable.Range(0, count).Select(i => { Sprite s = Blank(); s.name = "Star" + i; return s; }).ToArray();
    }

    // Sets a private [SerializeField] field, as Unity's serializer does.
    public static void Set(object target, string field, object value)
    {
        // A name that no field has makes GetField return null, and the call then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
