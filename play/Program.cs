/*
 * The start program: does the engine's part. It loads _Preload, then reads typed commands from
 * standard input, one a line, each running at least one frame; see README.md for the commands.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Assets.Scripts.Grids;
using Assets.Scripts.Tiles;
using Assets.Scripts.Vehicles;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Play
{
    public static class Program
    {
        public static void Main()
        {
            boot();
            string line;
            while (!Engine.quit && (line = Console.ReadLine()) != null)
            {
                execute(line);
            }
        }

        /// <summary>A new start: _Preload loads and hands on to MainMenu.</summary>
        public static void boot()
        {
            Engine.reset();
            Scenes.register();
            SceneManager.LoadScene("_Preload");
            frames(3);
        }

        private static void frames(int count)
        {
            for (int i = 0; i < count && !Engine.quit; i++)
            {
                Engine.frame();
            }
        }

        public static void execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }
            string name = words.Length > 1 ? words[1] : "";
            string rest = words.Length > 2 ? words[2] : "";
            switch (words[0])
            {
                case "click":
                    Engine.uiEvent(() => find<Button>(name)?.onClick.Invoke());
                    break;
                case "type":
                    InputField field = find<InputField>(name);
                    if (field != null) Engine.uiEvent(() => field.text = rest);
                    break;
                case "choose":
                    Dropdown dropdown = find<Dropdown>(name);
                    int option = dropdown == null ? -1 : dropdown.options.FindIndex(o => string.Equals(o.text, rest, StringComparison.OrdinalIgnoreCase));
                    if (option >= 0) Engine.uiEvent(() => dropdown.value = option);
                    else if (dropdown != null) Console.WriteLine("No option " + rest + " in " + name);
                    break;
                case "key":
                    Engine.pressKey(Input.keyNamed(name));
                    break;
                case "mouse":
                    Engine.pointMouse(number(name), number(rest));
                    break;
                case "scroll":
                    Engine.scrollWheel(number(name));
                    break;
                case "wait":
                    frames(Math.Max(1, (int) Math.Round(number(name) / Time.frameLength)));
                    return;
                case "show":
                    frames(1);
                    Console.Write(show());
                    return;
                default:
                    Console.WriteLine("Unknown command: " + line.Trim());
                    return;
            }
            frames(1);
        }

        private static float number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

        /// <summary>The visible control of that name, or null, said so.</summary>
        private static T find<T>(string name) where T : Component
        {
            T found = Engine.sceneObjects().Where(go => go.name == name && visible(go)).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
            if (found == null)
            {
                Console.WriteLine("No visible " + typeof(T).Name + " named " + name);
            }
            return found;
        }

        private static bool visible(GameObject go)
        {
            Canvas canvas = go.GetComponentInParent<Canvas>();
            return go.activeInHierarchy && canvas != null && canvas.enabled;
        }

        private static string f(float value) { return value.ToString("0.#", CultureInfo.InvariantCulture); }

        /// <summary>What the screen would show: controls, canvas texts, time scale, fog and the boards.</summary>
        public static string show()
        {
            StringBuilder s = new StringBuilder();
            s.AppendLine("scene " + Engine.scene + ", time scale " + Time.timeScale.ToString("0.00", CultureInfo.InvariantCulture) + ", fog " + (RenderSettings.fog ? "on" : "off"));
            GameObject[] shown = Engine.sceneObjects().Where(visible).ToArray();
            s.AppendLine("buttons: " + string.Join(", ", shown.Where(go => go.GetComponent<Button>() != null).Select(go => go.name)));
            foreach (InputField field in shown.Select(go => go.GetComponent<InputField>()).Where(c => c != null))
            {
                s.AppendLine("input " + field.name + ": \"" + field.text + "\" (placeholder \"" + ((Text) field.placeholder).text + "\")");
            }
            foreach (Dropdown dropdown in shown.Select(go => go.GetComponent<Dropdown>()).Where(c => c != null))
            {
                s.AppendLine("dropdown " + dropdown.name + ": " + dropdown.options[dropdown.value].text);
            }
            foreach (Canvas canvas in shown.Select(go => go.GetComponent<Canvas>()).Where(c => c != null))
            {
                string[] texts = canvas.GetComponentsInChildren<Text>().Where(t => t.text != "" && t.GetComponentInParent<Button>() == null && t.GetComponentInParent<InputField>() == null).Select(t => t.text).ToArray();
                s.AppendLine("canvas " + canvas.name + ": " + string.Join(" | ", texts));
            }
            foreach (AbstractGrid grid in Engine.sceneObjects().Select(go => go.GetComponent<AbstractGrid>()).Where(g => g != null && g.gameObject.activeInHierarchy))
            {
                showGrid(s, grid);
            }
            return s.ToString();
        }

        /// <summary>
        /// Rows of tiles, front row first: X hit, o missed, # a visible vehicle part, + beside a
        /// vehicle, * marked, . untouched; floor by floor for a 3D grid.
        /// </summary>
        private static void showGrid(StringBuilder s, AbstractGrid grid)
        {
            s.AppendLine("grid " + grid.name + " (" + grid.GetType().Name + ")");
            Grid3D grid3D = grid as Grid3D;
            int floors = grid3D == null ? 1 : grid3D.floors.Length;
            for (int y = floors - 1; y >= 0; y--)
            {
                AbstractTile[] tiles = grid.tiles.Where(t => !(t is AbstractTile3D) || ((AbstractTile3D) t).yCoord == y).ToArray();
                if (grid3D != null)
                {
                    s.AppendLine("  floor " + y + (grid3D.floors[y].activeInHierarchy ? "" : " (hidden)"));
                }
                AbstractTile[] row0 = tiles.Where(t => t.zCoord == 0).OrderBy(t => t.xCoord).ToArray();
                s.AppendLine("    x:" + string.Concat(row0.Select(t => f(t.transform.position.x).PadLeft(5))));
                foreach (IGrouping<int, AbstractTile> row in tiles.GroupBy(t => t.zCoord).OrderByDescending(r => r.Key))
                {
                    AbstractTile[] cells = row.OrderBy(t => t.xCoord).ToArray();
                    s.AppendLine(("z=" + f(cells[0].transform.position.z)).PadLeft(6) + string.Concat(cells.Select(t => cell(t).ToString().PadLeft(5))));
                }
            }
            string[] waiting = grid.placer == null ? new string[0] : grid.placer.unsetVehicles.Where(v => v != null)
                .Select(v => v.name + " (" + v.parts.Length + ") at " + f(v.transform.position.x) + " " + f(v.transform.position.z)
                             + (v == grid.placer.selectedVehicle ? " picked up, " + (v.parts[0].GetComponent<MeshRenderer>().material.color.g > 0.5f ? "green" : "red") : "")).ToArray();
            if (waiting.Length > 0)
            {
                s.AppendLine("  to place: " + string.Join(", ", waiting));
            }
        }

        private static char cell(AbstractTile tile)
        {
            if (tile.gameState == TileStateGame.State.HIT) return 'X';
            if (tile.gameState == TileStateGame.State.MISSED) return 'o';
            VehiclePart part = tile.part;
            if (part != null && part.GetComponent<MeshRenderer>().enabled && part.gameObject.activeInHierarchy) return '#';
            Sprite sprite = tile is AbstractTile2D ? ((AbstractTile2D) tile).spriteObject.sprite : ((AbstractTile3D) tile).spriteObjectTop.sprite;
            if (sprite != null && sprite.name == "adjacent") return '+';
            if (sprite != null && sprite.name == "occupied") return '*';
            return '.';
        }
    }
}
