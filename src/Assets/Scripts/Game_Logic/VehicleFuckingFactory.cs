/*
 * Swaps a vehicle part's mesh for a copy of a randomly chosen broken mesh, turned by a random
 * quarter turn about the up axis, and stores the part's previous mesh in oldMesh.
 */
using System;
using Assets.Scripts.Vehicles;
using UnityEngine;

namespace Assets.Scripts.Game_Logic
{
    public class VehicleFuckingFactory : MonoBehaviour
    {
        [SerializeField]
        private Mesh[] brokenMeshes;

        private System.Random rand = new System.Random();

        public void fuckUp(VehiclePart shipPart)
        {
            // An empty brokenMeshes array makes Next return 0, and the indexing then throws.
            var randomIndex = rand.Next(0, brokenMeshes.Length);
            // Copying the mesh keeps the vertex rotation from changing the shared asset; Next(0,
            // 4) picks 0, 90, 180 or 270 degrees.
            Mesh mesh = Instantiate(brokenMeshes[randomIndex]);
            rotateMesh(mesh, 90 * rand.Next(0, 4));
            var partMeshFilter = shipPart.GetComponent<MeshFilter>();
            shipPart.oldMesh = partMeshFilter.mesh;
            partMeshFilter.mesh = mesh;
        }

        private void rotateMesh(Mesh mesh, float angle)
        {
            Vector3[] vertices = mesh.vertices;
            Vector3[] newVerts = new Vector3[mesh.vertexCount];

            Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.up);

            for (int i = 0; i < vertices.Length; ++i)
            {
                newVerts[i] = rotation * vertices[i];
            }

            mesh.vertices = newVerts;
        }
    }
}
