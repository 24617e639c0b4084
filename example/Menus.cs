// The engine's part: "Main menu" and "Upgrades menu" as their scene files would lay them out.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Example.Kit;

namespace Example
{
    static class Menus
    {
        /// <summary>Every upgrade key that ResetProgressManagerScript writes: tiered ones get two tiers, flags one button.</summary>
        static readonly (string panel, string key, string description, int valueInt, float valueFloat, bool solo)[] upgrades =
        {
            ("Base", "baseEnergyReachUpgrade", "Energy reach", 0, 1, false),
            ("Base", "baseLightUpgrade", "Light radius", 0, 1, false),
            ("Base", "baseEnergyUpgrade", "Energy production", 20, 0, false),
            ("Base", "baseOreUpgrade", "White ore production", 30, 0, false),
            ("PowerStation", "powerStationEnergyReachUpgrade", "Energy reach", 0, 1, false),
            ("PowerStation", "powerStationSymbiosisUpgrade", "Powers mushrooms", 0, 0, true),
            ("PowerStation", "powerStationRuinActivationUpgrade", "Powers ruins", 0, 0, true),
            ("MiningDrill", "miningDrillOreUpgrade", "Ore production", 10, 0, false),
            ("MiningDrill", "miningDrillGreenUpgrade", "Mines green ore", 0, 0, true),
            ("MiningDrill", "miningDrillBlueUpgrade", "Mines blue ore", 0, 0, true),
            ("MiningDrill", "miningDrillLavaUpgrade", "Mines lava", 0, 0, true),
            ("Lights", "pointLightLightUpgrade", "Point light radius", 0, 1, false),
            ("Lights", "spotlightLightUpgrade", "Spotlight radius", 0, 1, false),
            ("Machinegun", "machinegunRangeUpgrade", "Range", 0, 1, false),
            ("Generator", "generatorEnergyUpgrade", "Energy production", 10, 0, false),
            ("Rafinery", "rafineryCrystalUpgrade", "Crystal production", 5, 0, false),
        };
        static readonly string[] panels = { "Base", "PowerStation", "MiningDrill", "Lights", "Machinegun", "Generator", "Rafinery" };

        /// <summary>What every scene has; the menus also keep the default camera.</summary>
        public static void Common(bool camera)
        {
            Make("EventSystem").AddComponent<EventSystem>();
            Make("QuitChecker").AddComponent<QuitCheckerScript>();
            if (camera) Make("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        }

        public static void WarningSystem()
        {
            GameObject system = Make("WarningSystem", layer: "UI");
            system.AddComponent<WarningSystem>();
            system.Add<WarningSystemScript>(("warning", Label("Warning", system.transform, active: false)));
        }

        public static void MainMenu()
        {
            Common(true);
            var reset = Make("ResetProgressManager").AddComponent<ResetProgressManagerScript>();
            Transform canvas = Make("Canvas", layer: "UI").transform;
            Label("Title", canvas, "Main menu");
            Button("Reset", canvas, reset.resetProgress);
            var menu = Make("MainMenu").AddComponent<MainMenuScript>();
            Button("Play", canvas, () => menu.SelectScene("Map one"));
            Button("Upgrades", canvas, () => menu.SelectScene("Upgrades menu"));
            Button("Exit", canvas, menu.ExitButtonFunction);
        }

        public static void UpgradesMenu()
        {
            Common(true);
            WarningSystem();
            Make("ResourceData").AddComponent<ResourceData>();
            GameObject root = Make("UpgradeMenu", layer: "UI");
            var menu = root.AddComponent<UpgradeMenuScript>();
            foreach (string colour in new[] { "red", "green", "blue" })
            {
                string name = char.ToUpper(colour[0]) + colour.Substring(1) + "Crystals";
                Set(menu, colour + "CrystalsText", Label(name + "Label", root.transform, name));
                Set(menu, colour + "CrystalsNumber", Label(name, root.transform));
            }
            var panelObjects = new GameObject[panels.Length];
            for (int i = 0; i < panels.Length; i++)
            {
                GameObject panel = panelObjects[i] = Panel(panels[i] + "Panel", root.transform);
                Button("Tab " + panels[i], root.transform, menu.disableAllPanels, () => panel.SetActive(true));
            }
            Set(menu, "panels", panelObjects);
            foreach (var u in upgrades)
            {
                Transform panel = panelObjects[System.Array.IndexOf(panels, u.panel)].transform;
                if (u.solo)
                {
                    Button button = UpgradeButton(panel, u.key, u, 0, (20, 10, 0));
                    if (u.key == "miningDrillBlueUpgrade") button.gameObject.Add<ButtonLock>(("upgradeName", "miningDrillGreenUpgrade"));
                    continue;
                }
                Button first = UpgradeButton(panel, u.key + "1", u, 0, (10, 0, 0));
                Button second = UpgradeButton(panel, u.key + "2", u, 1, (20, 10, 0));
                Set(first.GetComponent<UpgradeButtonScript>(), "nextButton", second);
            }
            Button("Main menu", root.transform, menu.MainMenuButtonFunction);
            Button("Launch again", root.transform, menu.LaunchAgainButtonFunction);
        }

        static Button UpgradeButton(Transform panel, string name, (string panel, string key, string description, int valueInt, float valueFloat, bool solo) u, int index, (int red, int green, int blue) price)
        {
            UpgradeButtonScript upgrade = null;
            Button button = Button(name, panel, () => upgrade.onClick());
            Transform t = button.transform;
            upgrade = button.gameObject.Add<UpgradeButtonScript>(
                ("redCrystalsPrice", price.red), ("greenCrystalsPrice", price.green), ("blueCrystalsPrice", price.blue),
                ("redCrystalsText", Label("RedPrice", t)), ("greenCrystalsText", Label("GreenPrice", t)), ("blueCrystalsText", Label("BluePrice", t)),
                ("buttonText", Label("Description", t)), ("description", u.description), ("soloUpgrade", u.solo), ("upgradeName", u.key),
                ("upgradeValueInt", u.valueInt), ("upgradeValueFloat", u.valueFloat), ("upgradeIndex", index),
                ("tick", Make("Tick", t, layer: "UI", active: false).AddComponent<Image>()));
            return button;
        }
    }
}
