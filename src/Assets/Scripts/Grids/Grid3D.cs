/*
 * Shows a multi-floor grid either whole or one floor at a time, driven by the mouse scroll wheel
 * while the main camera's CameraController targets this object. Update turns each scroll tick into
 * a change of selectedFloor and starts switchFloor. switchFloor hides every floor, fades in a
 * translucent selection box, slides and scales it onto the chosen floor or the whole stack, fades
 * it out, then shows the result. Start must run first. It reads the top floor index from
 * GridGenerator, caches each floor's bounds center for placing the box, and takes the box material
 * that the fade coroutines animate.
 */
using Assets.Scripts.Grids.Utils;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Grids
{
    /// <summary>
    /// A 3D implementation of a grid. Contains methods to move through floors of grid.
    /// </summary>
    public class Grid3D : AbstractGrid
    {
        public GameObject[] floors;
        /// <summary>
        /// Starts at 4. Values -1 and maximumFloor + 1 mean the all-floors view, and 0 to
        /// maximumFloor mean a single floor.
        /// </summary>
        private int selectedFloor = 4;
        /// <summary>
        /// Indexed like floors and filled once in Start, so the box is placed from these cached
        /// centers rather than from live transforms.
        /// </summary>
        private Vector3[] floorCenters;
        private bool isOnCooldown;
        private bool floorChanged;
        private int maximumFloor;

        public UnityEngine.Transform selectionBox;
        private Material selectionBoxMat;
        private CameraController cameraController;

        // Use this for initialization
        private void Start()
        {
            // Top valid floor index; for example, yTiles 5 gives 4, so enableFloor and
            // disableFloor accept 0 to 4.
            maximumFloor = gameObject.GetComponent<GridGenerator>().yTiles - 1;
            setAllFloorCenters();
            switchAllFloorsTo(true);
            selectionBoxMat = selectionBox.gameObject.GetComponent<MeshRenderer>().material;
            cameraController = Camera.main.GetComponent<CameraController>();
        }

        // Update is called once per frame
        private void Update()
        {
            if (cameraController.target == transform)
            {
                // Holding the right mouse button blocks floor changes, and the 0.05 threshold
                // ignores tiny scroll values.
                if (Input.GetAxis("Mouse ScrollWheel") > 0.05f && !isOnCooldown && !Input.GetMouseButton(1))
                {
                    selectedFloor++;
                    floorChanged = true;
                    // 0.5 s equals the 0.1 + 0.3 + 0.1 s of fade-in, move and fade-out in
                    // switchFloor, so one switch normally finishes before the next scroll is
                    // accepted.
                    StartCoroutine(cooldown(0.5f));
                }
                else if (Input.GetAxis("Mouse ScrollWheel") < -0.05f && !isOnCooldown && !Input.GetMouseButton(1))
                {
                    selectedFloor--;
                    floorChanged = true;
                    StartCoroutine(cooldown(0.5f));
                }
                if (floorChanged)
                {
                    StartCoroutine(switchFloor(selectedFloor));
                    floorChanged = false;
                }
            }
        }

        private void setAllFloorCenters()
        {
            Vector3[] centers = new Vector3[floors.GetLength(0)];
            for (int i = 0; i < floors.GetLength(0); i++)
            {
                centers[i] = GetMaxBounds(floors[i]).center;
            }
            floorCenters = centers;
        }

        private IEnumerator switchFloor(int floor)
        {
            bool allFloors;
            // Going past either end clamps selectedFloor to the value just outside the range and
            // shows all floors. With maximumFloor 4, scrolling from 4 to 5 animates to the
            // all-floors view. Scrolling again gives 6, which is clamped back to 5 and ends
            // without animating, since that view is already shown.
            if (floor > maximumFloor)
            {
                allFloors = true;
                selectedFloor = maximumFloor + 1;
                if (floor > maximumFloor + 1)
                {
                    yield break;
                }
            }
            else if (floor < 0)
            {
                allFloors = true;
                selectedFloor = -1;
                if (floor < -1)
                {
                    yield break;
                }
            }
            else
            {
                allFloors = false;
            }

            // Every floor stays hidden during the animation, and only afterwards is the chosen
            // floor or the whole stack shown.
            switchAllFloorsTo(false);
            yield return showSelectionBox(0.1f);
            yield return transformSelectionBox(allFloors, floor, 0.3f);
            yield return hideSelectionBox(0.1f);
            if (!allFloors)
            {
                enableFloor(floor);
            }
            else
            {
                switchAllFloorsTo(true);
            }
        }

        private IEnumerator transformSelectionBox(bool allFloors, int floor, float time)
        {
            // Each floor is 2.5 units tall, so the all-floors box is (maximumFloor + 1) * 2.5, for
            // example 12.5 for five floors.
            Vector3 scale = allFloors ? new Vector3(selectionBox.localScale.x, (maximumFloor + 1) * 2.5f, selectionBox.localScale.z) :
                new Vector3(selectionBox.localScale.x, 2.5f, selectionBox.localScale.z);
            // The all-floors position is halfway between the centers at maximumFloor / 2 and the
            // one below, raised by 1; with maximumFloor 4 that is midway between centers 2 and 1.
            // This needs maximumFloor of at least 2 so the lower index is not -1.
            Vector3 position = allFloors ? floorCenters[maximumFloor / 2] + (floorCenters[(maximumFloor / 2) - 1] - floorCenters[maximumFloor / 2]) / 2 + new Vector3(0, 1, 0) :
                floorCenters[floor] - new Vector3(0, 1, 0);
            float i = 0.0f;
            float rate = 1.0f / time;
            while (i < 1)
            {
                // Slerp starts from the current value each frame while i grows, so the box eases
                // in quickly and nears the target as i approaches 1 after about time seconds.
                selectionBox.position = Vector3.Slerp(selectionBox.position, position, i);
                selectionBox.localScale = Vector3.Slerp(selectionBox.localScale, scale, i);
                i += Time.deltaTime * rate;
                yield return null;
            }
        }

        private IEnumerator showSelectionBox(float time)
        {
            float i = 0.0f;
            float rate = 1.0f / time;
            while (i < 1)
            {
                // Alpha rises from 0 to 0.25 over time seconds, because i grows by deltaTime /
                // time each frame.
                selectionBoxMat.color = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 0.25f), i);
                i += Time.deltaTime * rate;
                yield return null;
            }
        }

        private IEnumerator hideSelectionBox(float time)
        {
            float i = 0.0f;
            float rate = 1.0f / time;
            while (i < 1)
            {
                selectionBoxMat.color = Color.Lerp(new Color(1, 1, 1, 0.25f), new Color(1, 1, 1, 0), i);
                i += Time.deltaTime * rate;
                yield return null;
            }
        }

        /// <summary>
        /// Disables specified floor in this grid. Disables colliders and all floor renderes.
        /// </summary>
        /// <param name="floorIndex">Index of floor to disable.</param>
        public void disableFloor(int floorIndex)
        {
            // The valid range is 0 to maximumFloor inclusive, and anything else throws before the
            // array is touched.
            if (floorIndex > this.maximumFloor || floorIndex < 0)
            {
                throw new ArgumentException("Can't acccess floor with index " + floorIndex);
            }
            this.floors[floorIndex].SetActive(false);
            setTileCollidersForFloor(floorIndex, false);
        }

        /// <summary>
        /// Enables specified floor in this grid. Enables colliders and all floor renderes.
        /// </summary>
        /// <param name="floorIndex">Index of floor to enable.</param>
        public void enableFloor(int floorIndex)
        {
            if (floorIndex > this.maximumFloor || floorIndex < 0)
            {
                throw new ArgumentException("Can't acccess floor with index " + floorIndex);
            }
            this.floors[floorIndex].SetActive(true);
            setTileCollidersForFloor(floorIndex, true);
        }

        private IEnumerator cooldown(float time)
        {
            isOnCooldown = true;
            yield return new WaitForSeconds(time);
            // The flag is cleared only after the wait, so scrolls during it are ignored rather
            // than queued.
            isOnCooldown = false;
        }

        /// <summary>
        /// Switches between displaying only selected floor and all floors.
        /// </summary>
        /// <param name="isActive">True if all floors should be displayed.</param>
        public void switchAllFloorsTo(bool isActive)
        {
            int index = 0;
            foreach (GameObject floor in floors)
            {
                // disableFloor runs on each floor first, so its index check applies to every entry
                // of floors; the active state is then set to isActive.
                disableFloor(index);
                floor.SetActive(isActive);
                index++;
            }
        }

        private Bounds GetMaxBounds(GameObject g)
        {
            // Starts from the first child collider's bounds and grows them to enclose every child
            // collider; First throws if the object has none.
            var b = g.GetComponentsInChildren<Collider>().First().bounds;
            foreach (Collider c in g.GetComponentsInChildren<Collider>())
            {
                b.Encapsulate(c.bounds);
            }
            return b;
        }

        /// <summary>
        /// Sets colliders for floor with given index to given value.
        /// </summary>
        /// <param name="floor">Index of floor.</param>
        /// <param name="enabled">True if colliders should be turned on.</param>
        public void setTileCollidersForFloor(int floor, bool enabled)
        {
            var tiles = floors[floor].GetComponentsInChildren<Tiles.AbstractTile>();
            foreach (Tiles.AbstractTile tile in tiles)
            {
                Collider collider = tile.gameObject.GetComponent<Collider>();
                // The result of GetComponent is used directly, so each AbstractTile child must
                // carry its own Collider.
                collider.enabled = enabled;
            }
        }

        /// <summary>
        /// Toggles colliders for floor with given index.
        /// </summary>
        /// <param name="floor">Index of floor.</param>
        public void toggleTileCollidersForFloor(int floor)
        {
            var tiles = floors[floor].GetComponentsInChildren<Tiles.AbstractTile>();
            foreach (Tiles.AbstractTile tile in tiles)
            {
                Collider collider = tile.gameObject.GetComponent<Collider>();
                // Each collider is flipped on its own, so a floor with mixed states keeps them
                // mixed, only inverted.
                collider.enabled = !collider.enabled;
            }
        }
    }
}
