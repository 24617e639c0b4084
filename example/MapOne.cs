// The engine's part: "Map one" as its scene file would lay it out, with its prefabs under an inactive root.
using System;
using Pathfinding;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;
using static Example.Kit;

namespace Example
{
    static class MapOne
    {
        static readonly string[] resources = { "WhiteOre", "RedOre", "GreenOre", "BlueOre", "RedCrystals", "GreenCrystals", "BlueCrystals", "Energy" };

        public static void Build()
        {
            Menus.Common(false);
            Make("ResourceData").AddComponent<ResourceData>();
            Make("BuildingData").AddComponent<BuildingData>();
            var resourceManager = Make("ResourceManager").Add<ResourceManagerScript>(("whiteOre", 1000), ("redOre", 200), ("energy", 100));

            GameObject endingRoot = Make("EndingScreen", layer: "UI");
            var ending = endingRoot.AddComponent<EndingScreenScript>();
            GameObject endingPanel = Panel("EndingPanel", endingRoot.transform, false);
            Set(ending, "endingScreen", endingPanel);
            foreach (string field in new[] { "statusText", "redCrystalsText", "greenCrystalsText", "blueCrystalsText" })
                Set(ending, field, Label(field, endingPanel.transform));
            Button("Continue", endingPanel.transform, ending.exitButtonFunction);

            Menus.WarningSystem();
            var circles = Make("CircleManager").AddComponent<CircleManager>();
            var keeper = Make("SelectedBuildingInfo", layer: "UI").AddComponent<SelectedBuildingInfoKeeper>();
            InfoPanels(keeper);

            GameObject cameraObject = Make("Main Camera", tag: "MainCamera");
            cameraObject.transform.position = new Vector3(0, 0, -10);
            var camera = cameraObject.AddComponent<Camera>();
            camera.orthographicSize = 10;
            cameraObject.Add<CameraMovementManagerScript>(("myCamera", camera), ("cameraMovementSpeed", 10f));

            var actions = Make("ActionManager").AddComponent<ActionManagerScript>();
            var status = Make("UIStatusManager").AddComponent<UIStatusManagerScript>();
            var culling = Make("LayerCullingManager").AddComponent<LayerCullingManagerScript>();
            var highlighter = Make("Highlighter").AddComponent<HighlighterScript>();
            Set(ending, "highlighter", highlighter);
            PauseMenu(highlighter);

            var speed = Make("TimeSpeed", layer: "UI").Add<TimeSpeedScript>(("timeSpeed", 1f));
            foreach (float s in new[] { 1f, 2f, 3f }) Button("Speed x" + s, speed.transform, () => speed.setSpeed(s));
            GameObject fps = Make("FPS", layer: "UI");
            fps.Add<FPSDisplay>(("text", fps.AddComponent<Text>()));

            GameObject ui = Make("UI", layer: "UI");
            Set(actions, "layerCullingManager", culling);
            Set(actions, "ui", ui);
            ResourceTable(ui.transform, resourceManager);
            Button("Energy overlay", ui.transform, () => culling.Toggle("EnergyHighlight"));
            Button("Circles off", ui.transform, circles.disableDrawing);
            Button("Circles on", ui.transform, circles.enableDrawing);

            Transform prefabs = Make("Prefabs", active: false).transform;
            GameObject bullet = Projectile(prefabs, "Bullet", "Bullets", "Bullet");
            GameObject shot = Projectile(prefabs, "Shot", "Shots", "Untagged");
            GameObject circle = Make("Circle", prefabs);
            circle.AddComponent<SpriteRenderer>();
            Set(circles, "circle", circle);
            Transform buildMenu = Make("BuildMenu", ui.transform).transform;
            foreach (var (label, prefab, infoPanel) in Buildings(prefabs, bullet))
            {
                Button button = Button(label, buildMenu, () => actions.setBuilding(prefab.transform), () => status.setIsToBuildSelected(true));
                infoPanel(Make(prefab.name + "InfoPanel", button.transform, layer: "UI"));
            }
            GameObject enemy = Enemy(prefabs, Game.Enemy, shot);

            Base();
            Transform ores = Make("Ores", layer: "Minables").transform;
            foreach (var (tag, x, y) in new[] { ("whiteOre", 1, 1), ("whiteOre", -1, 1), ("redOre", 1, -1), ("redOre", 2, -1), ("greenOre", -1, -1), ("blueOre", -2, -1), ("lava", 0, 2) })
                Box(Make(tag, ores, x, y, tag: tag));
            Powerable("Ruin", "Ruins", 4, 0);
            Powerable("Mushroom", "Mushrooms", 4, 2);
            Box(Make("Hole", null, -4, 0, "Holes"));

            GameObject spawner = Make("EnemySpawner");
            var points = new Transform[4];
            for (int i = 0; i < 4; i++)
                points[i] = Make("SpawnPoint" + (i + 1), spawner.transform, (float)Math.Cos(i * Math.PI / 2), (float)Math.Sin(i * Math.PI / 2)).transform;
            spawner.Add<EnemySpawner>(("timeBetweenSpawns", 5f), ("enemyPrefab", enemy), ("spawnPoints", points), ("mode", "Spiral"),
                ("spawnPointDistance", 20f), ("enemyLimit", 10));
        }

        static void ResourceTable(Transform ui, ResourceManagerScript resourceManager)
        {
            Transform table = Make("ResourceTable", ui).transform;
            var colours = table.gameObject.AddComponent<ResourceTableColorScript>();
            foreach (string resource in resources)
            {
                string field = char.ToLower(resource[0]) + resource.Substring(1);
                Set(colours, field + "Text", Label(resource + "Label", table, resource));
                int stock = resource == "WhiteOre" ? 1000 : resource == "RedOre" ? 200 : resource == "Energy" ? 100 : 0;
                Set(resourceManager, field + "Text", Label(resource, table, stock.ToString()));
                Set(resourceManager, field + "ProductionText", Label(resource + "Rate", table, "0"));
            }
        }

        /// <summary>The eight shared panels that a selected building's communicator fills.</summary>
        static void InfoPanels(SelectedBuildingInfoKeeper keeper)
        {
            T Panel<T>(string name) where T : Component, new()
            {
                GameObject panel = Kit.Panel(name, keeper.transform, false);
                Set(keeper, char.ToLower(name[0]) + name.Substring(1), panel);
                T info = panel.AddComponent<T>();
                Set(info, "healthText", Label("Health", panel.transform));
                Set(info, "energyText", Label("Energy", panel.transform));
                return info;
            }
            void Switches(GameObject panel, Action disable, Action enable, Action destroy)
            {
                Button("Disable", panel.transform, () => disable());
                if (enable != null) Button("Enable", panel.transform, () => enable());
                Button("Destroy", panel.transform, () => destroy());
            }
            var station = Panel<PowerStationActiveInfo>("PowerStationPanel");
            Switches(station.gameObject, station.disableButtonFunction, station.enableButtonFunction, station.destroyButtonFunction);
            var pointLight = Panel<PointLightActiveInfo>("PointLightPanel");
            Switches(pointLight.gameObject, pointLight.disableButtonFunction, pointLight.enableButtonFunction, pointLight.destroyButtonFunction);
            var spotlight = Panel<SpotlightActiveInfo>("SpotlightPanel");
            Switches(spotlight.gameObject, spotlight.disableButtonFunction, spotlight.enableButtonFunction, spotlight.destroyButtonFunction);
            var machinegun = Panel<MachinegunActiveInfo>("MachinegunPanel");
            Switches(machinegun.gameObject, machinegun.disableButtonFunction, machinegun.enableButtonFunction, machinegun.destroyButtonFunction);
            var drill = Panel<MiningDrillActiveInfo>("MiningDrillPanel");
            Set(drill, "oreText", Label("Ore", drill.transform));
            Switches(drill.gameObject, drill.disableButtonFunction, drill.enableButtonFunction, drill.destroyButtonFunction);
            var generator = Panel<GeneratorActiveInfo>("GeneratorPanel");
            Set(generator, "oreText", Label("Ore", generator.transform));
            OreButtons(generator, generator.redOreButtonFunction, generator.greenOreButtonFunction, generator.blueOreButtonFunction);
            Switches(generator.gameObject, generator.disableButtonFunction, null, generator.destroyButtonFunction);
            var rafinery = Panel<RafineryActiveInfo>("RafineryPanel");
            Set(rafinery, "oreText", Label("Ore", rafinery.transform));
            Set(rafinery, "crystalsText", Label("Crystals", rafinery.transform));
            OreButtons(rafinery, rafinery.redOreButtonFunction, rafinery.greenOreButtonFunction, rafinery.blueOreButtonFunction);
            Switches(rafinery.gameObject, rafinery.disableButtonFunction, null, rafinery.destroyButtonFunction);
            var baseInfo = Panel<BaseActiveInfo>("BasePanel");
            Set(baseInfo, "whiteOreText", Label("WhiteOre", baseInfo.transform));
            Button("Launch", baseInfo.transform, baseInfo.LaunchButtonFunction);
        }

        static void OreButtons(Component info, Action red, Action green, Action blue)
        {
            foreach (var (colour, call) in new[] { ("red", red), ("green", green), ("blue", blue) })
            {
                string name = char.ToUpper(colour[0]) + colour.Substring(1) + " ore";
                Button button = Button(name, info.transform, () => call());
                Set(info, colour + "OreButtonText", Label("Label", button.transform, name));
            }
        }

        static void PauseMenu(HighlighterScript highlighter)
        {
            GameObject root = Make("PauseMenu", layer: "UI");
            var pause = root.AddComponent<PauseMenuScript>();
            GameObject panel = Panel("PausePanel", root.transform, false);
            GameObject howToPlay = Panel("HowToPlay", root.transform, false);
            var pages = howToPlay.AddComponent<PagesScript>();
            var toggler = howToPlay.AddComponent<ObjectToggler>();
            string[] texts =
            {
                "Build power stations, drills and lights inside a powered area; each building pays its energy every cycle.",
                "Drills mine the ore under them, generators burn ore for energy and refineries turn ore into crystals.",
                "Light enemies up so machineguns can shoot them; launch the base to keep every crystal.",
            };
            var pageObjects = new GameObject[texts.Length];
            for (int i = 0; i < texts.Length; i++)
            {
                int page = i;
                pageObjects[i] = Label("Page" + (i + 1), howToPlay.transform, texts[i], active: i == 0).gameObject;
                Button("Page " + (i + 1), howToPlay.transform, () => pages.setPage(page));
            }
            Set(pages, "pages", pageObjects);
            Button("Back", howToPlay.transform, toggler.Toggle);
            Button("Resume", panel.transform, pause.Resume);
            Button("How to play", panel.transform, toggler.Toggle);
            Button("Main menu", panel.transform, pause.MainMenuButtonFunction);
            Button("Exit", panel.transform, pause.ExitButtonFunction);
            Set(pause, "pauseMenu", panel);
            Set(pause, "howToPlay", howToPlay);
            Set(pause, "highlighter", highlighter);
        }

        static void Base()
        {
            GameObject root = Make("Base", null, 0, 0, "Buildings", "Building");
            Box(root);
            var health = root.Add<BuildingHealthScript>(("buildingName", "base"));
            var script = root.AddComponent<BaseScript>();
            GameObject active = Make("ActiveParts", root.transform);
            active.AddComponent<BaseActiveScript>();
            GameObject light = Make("Light", active.transform, layer: "Lights");
            Set(script, "mainLight", light.AddComponent<Light2D>());
            Set(script, "mainLightCollider", Circle(light, 1, true));
            GameObject area = Make("BuildingArea", active.transform, layer: "BuildingAreas");
            Set(script, "buildingArea", Box(area));
            Set(script, "buildingAreaHighlight", Make("AreaHighlight", area.transform, layer: "EnergyHighlight").AddComponent<SpriteRenderer>());
            GameObject communicator = Make("ActiveInfoCommunicator", Make("OtherParts", root.transform).transform, active: false);
            communicator.Add<BaseCommunicator>(("healthScript", health));
            communicator.AddComponent<UnselectSelfScript>();
        }

        /// <summary>A ruin or mushroom: a power station's area with its upgrade switches its parts on.</summary>
        static void Powerable(string name, string layer, float x, float y)
        {
            GameObject root = Make(name, null, x, y, layer);
            Box(root);
            root.Add<PowerCounter>(("connectionsRequired", 1), ("activeParts", Make("ActiveParts", root.transform, active: false)));
        }

        static GameObject Projectile(Transform prefabs, string name, string layer, string tag)
        {
            GameObject root = Make(name, prefabs, layer: layer, tag: tag);
            var body = root.AddComponent<Rigidbody2D>();
            Circle(root, 0.1f);
            if (name == "Bullet") root.Add<BulletScript>(("bulletRigidbody", body));
            else root.Add<ShotScript>(("shotRigidbody", body));
            return root;
        }

        static GameObject Enemy(Transform prefabs, string kind, GameObject shot)
        {
            GameObject root = Make(kind, prefabs, layer: "Enemies", tag: "Enemy");
            root.AddComponent<Rigidbody2D>();
            Circle(root, 0.4f);
            root.Add<AIPath>(("maxSpeed", 1.5f));
            root.AddComponent<EnemyHealthScript>();
            Transform shotPoint = Make("ShotPoint", root.transform).transform;
            GameObject spotter = Make("Spotter", root.transform, layer: "Spotters");
            Circle(spotter, 0.3f, true);
            GameObject lit = Make("LitCollider", root.transform, layer: "LitEnemies", active: false);
            Circle(lit, 0.4f);
            spotter.Add<SpotterScript>(("litColliderObject", lit));
            var fields = new[] { ("shotPrefab", (object)shot), ("shotPoint", shotPoint) };
            switch (kind)
            {
                case "EnemyT2": root.Add<EnemyT2>(fields); break;
                case "EnemyT3": root.Add<EnemyT3>(fields); break;
                case "EnemyT4":
                    var t4 = root.Add<EnemyT4>(fields);
                    Set(t4, "front", Make("Front", root.transform, 5, 0).transform);
                    Set(t4, "back", Make("Back", root.transform, -5, 0).transform);
                    break;
                default: root.Add<EnemyT1>(fields); break;
            }
            return root;
        }

        /// <summary>A building prefab: root tagged Building on Buildings, ActiveParts (off until powered), UnpoweredIcon,
        /// and OtherParts/ActiveInfoCommunicator.</summary>
        sealed class Prefab
        {
            public GameObject root, active, communicator;
            public BuildingHealthScript health;

            public Prefab(Transform prefabs, string name, string id)
            {
                root = Make(name, prefabs, layer: "Buildings", tag: "Building");
                Box(root);
                health = root.Add<BuildingHealthScript>(("buildingName", id));
                active = Make("ActiveParts", root.transform, active: false);
                communicator = Make("ActiveInfoCommunicator", Make("OtherParts", root.transform).transform, active: false);
            }

            /// <summary>Adds the active script that the power counter (after the building's own script) switches, then the icon.</summary>
            public T Power<T>() where T : Component, new()
            {
                T activeScript = active.AddComponent<T>();
                var power = root.Add<PowerCounter>(("connectionsRequired", 1), ("activeParts", active));
                Set(activeScript, "powerCounter", power);
                active.Add<UnpoweredScript>(("unpoweredIcon", Make("UnpoweredIcon", root.transform)));
                return activeScript;
            }

            public T Communicator<T>(params (string, object)[] fields) where T : Component, new()
            {
                T script = communicator.Add<T>(fields);
                communicator.AddComponent<UnselectSelfScript>();
                return script;
            }
        }

        static (string, GameObject, Action<GameObject>)[] Buildings(Transform prefabs, GameObject bullet)
        {
            var station = new Prefab(prefabs, "PowerStation", "powerStation");
            var stationScript = station.root.AddComponent<PowerStationScript>();
            station.Power<PowerStationActiveScript>();
            GameObject area = Make("BuildingArea", station.active.transform, layer: "BuildingAreas");
            Set(stationScript, "buildingArea", Box(area, 5, 5));
            Set(stationScript, "buildingAreaHighlight", Make("AreaHighlight", area.transform, layer: "EnergyHighlight").AddComponent<SpriteRenderer>());
            area.AddComponent<BuildingAreaScript>();
            station.Communicator<PowerStationCommunicator>(("healthScript", station.health), ("activeParts", station.active));

            var drill = new Prefab(prefabs, "MiningDrill", "miningDrill");
            drill.root.AddComponent<MiningDrillScript>();
            var drillActive = drill.Power<MiningDrillActiveScript>();
            drill.active.Add<MiningDrillTopRotator>(("miningDrillTop", Make("DrillTop", drill.active.transform).transform));
            drill.Communicator<MiningDrillCommunicator>(("healthScript", drill.health), ("activeParts", drill.active), ("activeScript", drillActive));

            var pointLight = new Prefab(prefabs, "PointLight", "pointLight");
            var pointLightScript = pointLight.root.AddComponent<PointLightScript>();
            pointLight.Power<PointLightActiveScript>();
            GameObject light = Make("Light", pointLight.active.transform, layer: "Lights");
            Set(pointLightScript, "mainLight", light.AddComponent<Light2D>());
            Set(pointLightScript, "mainLightCollider", Circle(light, 1, true));
            pointLight.Communicator<PointLightCommunicator>(("healthScript", pointLight.health), ("activeParts", pointLight.active));

            var spotlight = new Prefab(prefabs, "Spotlight", "spotlight");
            var spotlightScript = spotlight.root.AddComponent<SpotlightScript>();
            spotlight.Power<SpotlightActiveScript>();
            Transform top = Make("Top", spotlight.active.transform).transform;
            GameObject lights = Make("Lights", spotlight.active.transform);
            Set(spotlightScript, "mainLight", lights.AddComponent<Light2D>());
            GameObject beam = Make("LightCollider", lights.transform, layer: "Lights");
            Circle(beam, 0.5f, true, 0.5f);
            beam.Add<SpotlightRotator>(("spotlightTopPart", top), ("lights", lights.transform));
            Set(spotlightScript, "mainLightColliderTransform", beam.transform);
            spotlight.Communicator<SpotlightCommunicator>(("healthScript", spotlight.health), ("activeParts", spotlight.active));

            var machinegun = new Prefab(prefabs, "Machinegun", "machinegun");
            var machinegunScript = machinegun.root.AddComponent<MachinegunScript>();
            machinegun.Power<MachinegunActiveScript>();
            Transform gunTop = Make("Top", machinegun.active.transform).transform;
            Transform muzzle = Make("BulletSpawnPoint", gunTop, 0.6f, 0).transform;
            GameObject range = Make("Range", machinegun.active.transform, layer: "MachinegunRange");
            Set(machinegunScript, "firingRangeCollider", Circle(range, 1, true));
            range.Add<MachinegunTrackingScript>(("machinegunTopPart", gunTop), ("bulletSpawnPoint", muzzle), ("bulletPrefab", bullet));
            machinegun.Communicator<MachinegunCommunicator>(("healthScript", machinegun.health), ("activeParts", machinegun.active));

            var generator = new Prefab(prefabs, "Generator", "generator");
            generator.root.AddComponent<GeneratorScript>();
            var generatorActive = generator.Power<GeneratorActiveScript>();
            generator.Communicator<GeneratorCommunicator>(("healthScript", generator.health), ("activeParts", generator.active), ("activeScript", generatorActive));

            var rafinery = new Prefab(prefabs, "Rafinery", "rafinery");
            rafinery.root.AddComponent<RafineryScript>();
            var rafineryActive = rafinery.Power<RafineryActiveScript>();
            rafinery.Communicator<RafineryCommunicator>(("healthScript", rafinery.health), ("activeParts", rafinery.active), ("activeScript", rafineryActive));

            void Info<T>(GameObject panel, params string[] texts) where T : Component, new()
            {
                T info = panel.AddComponent<T>();
                foreach (string text in texts) Set(info, text, Label(text, panel.transform));
            }
            return new (string, GameObject, Action<GameObject>)[]
            {
                ("Power station", station.root, p => Info<PowerStationInfoPanel>(p, "oreCost", "energyConsumption")),
                ("Mining drill", drill.root, p => Info<MiningDrillInfoPanel>(p, "oreCost", "energyConsumption", "oreProduction")),
                ("Point light", pointLight.root, p => Info<PointLightInfoPanel>(p, "oreCost", "energyConsumption")),
                ("Spotlight", spotlight.root, p => Info<SpotlightInfoPanel>(p, "oreCost", "energyConsumption")),
                ("Machinegun", machinegun.root, p => Info<MachinegunInfoPanel>(p, "oreCost", "energyConsumption")),
                ("Generator", generator.root, p => Info<GeneratorInfoPanel>(p, "oreConsumption", "oreCost", "energyProduction")),
                ("Rafinery", rafinery.root, p => Info<RafineryInfoPanel>(p, "oreCost", "energyConsumption", "oreConsumption", "crystalProduction")),
            };
        }
    }
}
