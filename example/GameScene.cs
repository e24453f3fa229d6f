// The game's one scene, built in code as Unity would load it.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Builds and wires every object of the game's one scene; each load runs Build again, so a restart
/// gets all new objects.
/// </summary>
public static class GameScene
{
    static GameObject Make(string name, Vector3 position, GameObject parent = null, bool active = true)
    {
        var made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.transform.position = position;
        made.SetActive(active);
        return made;
    }

    static T Add<T>(string name, Vector3 position, GameObject parent = null, bool active = true) where T : Component, new() =>
        Make(name, position, parent, active).AddComponent<T>();

    static void Box(GameObject on, Vector3 center, Vector3 size)
    {
        BoxCollider box = on.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
    }

    /// <summary>
    /// Every clip gets the same 0.5; the sound spot test sees a spot last about 1.5 seconds, this
    /// plus one second.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip(name, 0.5f);

    static AudioSource Sound(string name, string clip)
    {
        AudioSource source = Add<AudioSource>(name, Vector3.zero);
        source.clip = Clip(clip);
        return source;
    }

    /// <summary>
    /// Play.Screen drops empty texts, so a label left empty stays off screen until its text is set.
    /// </summary>
    static Text Label(GameObject panel, string name, string text = "")
    {
        Text label = Add<Text>(name, Vector3.zero, panel);
        label.text = text;
        return label;
    }

    public static void Build()
    {
        // The box spans y from -1 to 0, so the ground's top is at y=0 where everything stands; 100
        // by 100 reaches the spawn points at z=25.
        Box(Make("Ground", Vector3.zero), new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100));
        Settings settings = Add<Settings>("Settings", Vector3.zero);
        settings.mouseLookSensitivity = 0.75f;
        Hive hive = Add<Hive>("Hive", Vector3.zero);
        Gun gun = Add<Gun>("Pistol", Vector3.zero);
        gun.gunName = "Pistol";
        // At 60 frames a second a shot can come every 12 frames and a reload takes 90; the tests
        // wait 13 frames between shots and see a reload unfinished at 89 frames and done at 91.
        gun.magSize = 8;
        gun.fireRate = 0.2f;
        gun.reloadTime = 1.5f;

        Player player = Add<Player>("Player", Vector3.zero);
        Camera mainCamera = Add<Camera>("Main Camera", new Vector3(0, 1.7f, 0));
        Camera overlayCamera = Add<Camera>("Overlay Camera", new Vector3(0, 1.7f, 0));
        GameObject canvas = Make("Canvas", Vector3.zero);
        // HUD and Menu share the Canvas object, each with its own panel beneath it, so hiding one
        // panel leaves the other.
        HUD hud = canvas.AddComponent<HUD>();
        Menu menu = canvas.AddComponent<Menu>();
        Waves waves = Add<Waves>("Waves", Vector3.zero);

        // The effects and the sound spot start inactive, so FindObjectsOfType skips them and the
        // sound spot test counts only the spots a shot makes.
        GameObject impactEffect = Make("Impact Effect", Vector3.zero, null, false);
        impactEffect.AddComponent<ParticleSystem>();
        GameObject hurtImpact = Make("Hurt Impact", Vector3.zero, null, false);
        GameObject waterEffect = Make("Water Effect", Vector3.zero, null, false);
        GameObject killEffect = Make("Kill Effect", Vector3.zero, null, false);
        SoundSpot soundSpot = Add<SoundSpot>("Sound Spot", Vector3.zero, null, false);
        soundSpot.audioSource = soundSpot.gameObject.AddComponent<AudioSource>();

        player.mainCamera = mainCamera;
        player.characterController = player.gameObject.AddComponent<CharacterController>();
        player.audioSource = player.gameObject.AddComponent<AudioSource>();
        player.settings = settings;
        player.impactEffect = impactEffect;
        player.hurtImpact = hurtImpact;
        player.hud = hud;
        player.waterEffect = waterEffect;
        player.hurtColor = Color.red;
        player.menu = menu;
        player.soundSpotPrefab = soundSpot.gameObject;
        player.hitSounds = new[] { Clip("Player Hit") };
        player.gunSound = Clip("Gun");
        player.reloadSound = Clip("Reload");
        player.waterSound = Clip("Water");
        player.buySound = Clip("Buy");
        player.plantSound = Clip("Plant");
        player.harvestSound = Clip("Harvest");
        player.bulletImpactSound = Clip("Bullet Impact");
        player.refillSound = Clip("Refill");
        player.emptyGun = Clip("Empty Gun");
        player.cameraHeightOffset = 1.7f;
        // Units per second: 60 frames of W walk 5 units, and 30 frames during a shot or reload
        // walk 1.
        player.moveVelocity = 5;
        player.moveActivityVelocity = 2;
        player.health = 100;
        player.seedCount = 2;
        player.gun = gun;
        player.gunReserveAmmo = 40;
        player.wateringCanAmmo = 10;

        GameObject hudPanel = Make("HUD Panel", Vector3.zero, canvas);
        hud.hpText = Label(hudPanel, "HP");
        hud.player = player;
        hud.hurtImage = Add<Image>("Hurt Image", Vector3.zero, hudPanel);
        hud.infoMessageText = Label(hudPanel, "Info Message");
        hud.equipmentNameText = Label(hudPanel, "Equipment Name");
        hud.equipmentInfoText = Label(hudPanel, "Equipment Info");
        hud.pointsText = Label(hudPanel, "Points");
        hud.seedInfoText = Label(hudPanel, "Seed Info");
        hud.reloadText = Label(hudPanel, "Reload", "Reload [R]");
        hud.reloadText.gameObject.SetActive(false);
        hud.gunFlare = Make("Gun Flare", Vector3.zero, hudPanel, false);
        hud.gunModelParent = Make("Gun Model Parent", Vector3.zero, hudPanel);
        hud.gunModel = Make("Gun Model", Vector3.zero, hudPanel);
        hud.wateringCanParent = Make("Watering Can Parent", Vector3.zero, hudPanel);
        hud.wateringCanModel = Make("Watering Can Model", Vector3.zero, hudPanel);
        hud.waves = waves;
        hud.roundText = Label(hudPanel, "Round");
        hud.roundTextBig = Label(hudPanel, "Round Big");
        hud.crosshair = Add<Image>("Crosshair", Vector3.zero, hudPanel);
        hud.overlayCamera = overlayCamera;
        hud.roundSound = Sound("Round Sound", "Round");

        menu.menuPanel = Make("Menu Panel", Vector3.zero, canvas);
        menu.sensitivitySlider = Add<Slider>("Sensitivity Slider", Vector3.zero, menu.menuPanel);
        // This value and the 0.75 above agree: the menu test's slider 2 gives 0.3, i.e. 0.15 per
        // step.
        menu.sensitivitySlider.value = 5;
        menu.sensitivityText = Label(menu.menuPanel, "Sensitivity");
        menu.settings = settings;
        // On the canvas rather than a panel, so the fade and game-over text stay up while the HUD
        // panel is hidden.
        menu.fadeImage = Add<Image>("Fade", Vector3.zero, canvas);
        menu.mainCamera = mainCamera;
        menu.hudPanel = hudPanel;
        menu.gameOverText = Label(canvas, "Game Over", "GAME OVER");
        menu.gameOverTrackAnchor = Make("Game Over Track Anchor", new Vector3(0, 8, -8));
        menu.player = player;
        menu.overlayCamera = overlayCamera;
        menu.beginSound = Sound("Begin Sound", "Begin");
        menu.gameOverSound = Sound("Game Over Sound", "Game Over");

        // Plots at z=3 and z=6; Game.Plant's y=-36 tilts the view 27° down at 0.75 sensitivity,
        // putting the centre ray on the first plot's top.
        for (int plot = 1; plot <= 2; plot++)
        {
            Crop crop = Add<Crop>("Crop " + plot, new Vector3(0, 0, 3 * plot));
            Box(crop.gameObject, new Vector3(0, 0.1f, 0), new Vector3(1.5f, 0.2f, 1.5f));
            crop.hive = hive;
            crop.player = player;
            crop.killEffect = killEffect;
            // Each stage is a yaw-only billboard under the crop, hidden until the crop shows it.
            GameObject Stage(string name)
            {
                Billboard billboard = Add<Billboard>(name, crop.transform.position, crop.gameObject, false);
                billboard.mainCamera = mainCamera;
                billboard.yawOnly = true;
                return billboard.gameObject;
            }
            crop.growthStage1 = Stage("Growth Stage 1");
            crop.growthStage2 = Stage("Growth Stage 2");
            crop.healthCrop = Stage("Health Crop");
            crop.ammoCrop = Stage("Ammo Crop");
            crop.groundNotWatered = Make("Ground Not Watered", crop.transform.position, crop.gameObject);
            crop.groundWatered = Make("Ground Watered", crop.transform.position, crop.gameObject, false);
        }

        // Type 0 is health and 1 ammo, as player.seedType in the harvest test; a refill costs
        // half, 50 and 100, each giving 5 seeds.
        foreach ((string product, float x, int type, int unlockCost) in new[] { ("Health Seeds", -3f, 0, 100), ("Ammo Seeds", 3f, 1, 200) })
        {
            Shop shop = Add<Shop>(product, new Vector3(x, 1, 0));
            Box(shop.gameObject, Vector3.zero, new Vector3(1, 2, 1));
            shop.productName = product;
            shop.productType = type;
            shop.unlockCost = unlockCost;
            shop.refillCost = unlockCost / 2;
            shop.giveAmount = 5;
        }
        // The well is behind the start; at 0.75 sensitivity x=240 turns the view 180° to it and
        // x=±120 turns 90° to a shop.
        Box(Add<WaterWell>("Water Well", new Vector3(0, 1, -3)).gameObject, Vector3.zero, new Vector3(1, 2, 1));

        // Waves is handed this inactive enemy with its agent off; the enemy test reads round 2's
        // raised stats from it.
        Enemy enemy = Add<Enemy>("Enemy", Vector3.zero, null, false);
        enemy.playerTransform = player.transform;
        enemy.killEffect = killEffect;
        enemy.navAgent = enemy.gameObject.AddComponent<NavMeshAgent>();
        enemy.navAgent.speed = 2;
        enemy.navAgent.stoppingDistance = 1.5f;
        enemy.navAgent.enabled = false;
        enemy.hive = hive;
        enemy.player = player;
        enemy.audioSource = enemy.gameObject.AddComponent<AudioSource>();
        enemy.growlSounds = new[] { Clip("Growl") };
        enemy.soundSpotPrefab = soundSpot.gameObject;
        enemy.hitSounds = new[] { Clip("Enemy Hit") };
        enemy.health = 100;
        // A hit takes 10 health; round 2 raises this to 15 and health to 125.
        enemy.attackDelayRange = new Vector2(1, 2);
        enemy.attackStrength = 10;
        // A head kill gives 100 points, any other 60.
        enemy.pointsForKill = 60;
        enemy.pointsForHeadshotKill = 100;
        // Made while the enemy stands at the origin, so each offset is height above its feet: head
        // 1.45 to 1.95, torso 0.7 to 1.5, leg up to 0.8, overlapping the torso.
        foreach ((Hitbox.Part part, float y, Vector3 size) in new[] { (Hitbox.Part.Head, 1.7f, new Vector3(0.5f, 0.5f, 0.5f)),
            (Hitbox.Part.Torso, 1.1f, new Vector3(0.6f, 0.8f, 0.4f)), (Hitbox.Part.Leg, 0.4f, new Vector3(0.5f, 0.8f, 0.4f)) })
        {
            Hitbox hitbox = Add<Hitbox>(part.ToString(), Vector3.zero, enemy.gameObject);
            hitbox.part = part;
            Box(hitbox.gameObject, new Vector3(0, y, 0), size);
        }

        // All spawn points are 25 units ahead, more than 20 from the player's start.
        waves.spawnPoints = new[] { Make("Spawn Point", new Vector3(-6, 0, 25)).transform, Make("Spawn Point", new Vector3(0, 0, 25)).transform,
            Make("Spawn Point", new Vector3(6, 0, 25)).transform };
        waves.enemy = enemy.gameObject;
        waves.hive = hive;
        waves.hud = hud;
        waves.spawnPerWave = 3;
        waves.spawnDelayRange = new Vector2(1, 3);
        // The enemy test sees about 600 quiet frames, these 10 seconds, between the last kill and
        // round 2.
        waves.waveStartDelay = 10;
        waves.round = 1;
    }
}
