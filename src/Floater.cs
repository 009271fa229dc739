/*
 * Makes a vehicle ride a surface. Start places four probe objects beside the vehicle's first and
 * last parts. Each frame, Update casts rays down through the probes onto layer 4, eases pitch and
 * roll toward the slope found and sets the height. Yaw comes from Vehicle.getRotationDeg, so a
 * Vehicle with at least one part must sit on the same object.
 */
using UnityEngine;
using Assets.Scripts.Vehicles;

public class Floater : MonoBehaviour {

	Vector3 unsetPosition;
	private GameObject[] floaties = new GameObject[4];
	private RaycastHit[] hits = new RaycastHit[4];
	/// <summary>
	/// Only colliders on layer 4 are hit by the probe rays.
	/// </summary>
	private int layerMask = 1 << 4;
	Vehicle vehicle;

	// Use this for initialization
	void Start () {
		unsetPosition = transform.position;
		vehicle = gameObject.GetComponent<Vehicle>();

		GameObject first = vehicle.parts[0].gameObject;
		GameObject last =  vehicle.parts[vehicle.parts.Length - 1].gameObject;

		floaties[0] = new GameObject("floatie[0]");
		floaties[0].transform.parent = gameObject.transform;
		floaties[0].transform.position = first.transform.position;
		// Probes 0 and 1 sit 1.25 units behind the first part, right and left. Probes 2 and 3 sit
		// 1.25 ahead of the last part.
		floaties[0].transform.Translate(-transform.forward * 1.25f + transform.right * 1.25f);
		
		floaties[1] = new GameObject("floatie[1]");
		floaties[1].transform.parent = gameObject.transform;
		floaties[1].transform.position = first.transform.position;
		floaties[1].transform.Translate(-transform.forward * 1.25f - transform.right * 1.25f);
		
		floaties[2] = new GameObject("floatie[2]");
		floaties[2].transform.parent = gameObject.transform;
		floaties[2].transform.position = last.transform.position;
		floaties[2].transform.Translate(transform.forward * 1.25f + transform.right * 1.25f);
		
		floaties[3] = new GameObject("floatie[3]");
		floaties[3].transform.parent = gameObject.transform;
		floaties[3].transform.position = last.transform.position;
		floaties[3].transform.Translate(transform.forward * 1.25f - transform.right * 1.25f);
	}
	
	// Update is called once per frame
	void Update () {

		// Rays start 10 units above each probe so a surface slightly above it is still found. If
		// any probe misses, the && stops early and the vehicle keeps its current pose.
		if (Physics.Raycast(floaties[0].transform.position + Vector3.up * 10, Vector3.down, out hits[0], 100.0f, layerMask) && 
		    Physics.Raycast(floaties[1].transform.position + Vector3.up * 10, Vector3.down, out hits[1], 100.0f, layerMask) &&
		    Physics.Raycast(floaties[2].transform.position + Vector3.up * 10, Vector3.down, out hits[2], 100.0f, layerMask) &&
		    Physics.Raycast(floaties[3].transform.position + Vector3.up * 10, Vector3.down, out hits[3], 100.0f, layerMask))
		{
			// poA and poB are the midpoints of the two ends, poC and poD those of the right and
			// left sides.
			Vector3 poA = (hits[0].point + hits[1].point)/2;
			Vector3 poB = (hits[2].point + hits[3].point)/2;
			Vector3 poC = (hits[0].point + hits[2].point)/2;
			Vector3 poD = (hits[1].point + hits[3].point)/2;

			Vector3 forw = new Vector3(transform.forward.x, 0, transform.forward.z).normalized;
			Vector3 ri = new Vector3(transform.right.x, 0, transform.right.z).normalized;

			// For example, with poB 1 higher than poA and 4 apart on the level, the angle is about
			// 14°. It is signed to −14, which tilts the nose up toward the higher end.
			int sign = (poB.y > poA.y) ? -1 : 1;
			float angX = Vector3.Angle(poB-poA, forw) * sign;
			sign = (poC.y < poD.y) ? -1 : 1;
			float angZ = Vector3.Angle(poC-poD, ri) * sign;

			Quaternion rot = Quaternion.Euler(angX, vehicle.getRotationDeg(), angZ);
			// Slerp by deltaTime covers only part of the gap each frame, smoothing the tilt.
			transform.localRotation = Quaternion.Slerp(transform.localRotation, rot, Time.deltaTime);
			// The height follows the average of the two probes behind the first part.
			transform.position = new Vector3(transform.position.x, (hits[0].point.y + hits[1].point.y)/2.0f, transform.position.z);
		}
	}
}
