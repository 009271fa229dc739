/*
 * Unity component for a vehicle made of VehiclePart pieces on a grid. It keeps its facing
 * direction, plus the parent and position it had at Start. Rotate and getRotationDeg turn that
 * direction into a Y angle, which Floater also reads.
 */
using System.Collections.Generic;
using Assets.Scripts.Grids;
using UnityEngine;

namespace Assets.Scripts.Vehicles
{
    public class Vehicle : MonoBehaviour
    {    	
    	public string name;
		public UnityEngine.UI.RawImage icon;
		public AbstractGrid grid;
		public VehiclePart[] parts;
		public ObjectDirection.Direction direction;
		public bool isDestroyed;

		public Transform defaultParent;
		public Vector3 unsetPosition;


		void Start() {
			defaultParent = transform.parent;
			unsetPosition = transform.position;
		}

		void OnMouseDown() {	
		}
		void OnMouseUp() {
		}

		/// <summary>
		/// Cycles FRONT, LEFT, BACK, RIGHT, so the Y angle steps 0, 270, 180, 90. UP and DOWN stay
		/// unchanged at angle 0, and X and Z tilt are kept.
		/// </summary>
		public void Rotate ()
		{
			switch (direction)
			{
			case ObjectDirection.Direction.BACK:
				direction = ObjectDirection.Direction.RIGHT;
				break;
			case ObjectDirection.Direction.LEFT:
				direction = ObjectDirection.Direction.BACK;
				break;
			case ObjectDirection.Direction.FRONT:
				direction = ObjectDirection.Direction.LEFT;
				break;
			case ObjectDirection.Direction.RIGHT:
				direction = ObjectDirection.Direction.FRONT;
				break;
			default:
				break;
			}
			transform.localRotation = Quaternion.Euler (transform.localRotation.eulerAngles.x, getRotationDeg(), transform.localRotation.eulerAngles.z);		
		}

		public float getRotationDeg(){
			switch (direction)
			{
			case ObjectDirection.Direction.RIGHT:
				return 90;
			case ObjectDirection.Direction.BACK:
				return 180;
			case ObjectDirection.Direction.LEFT:
				return 270;
			case ObjectDirection.Direction.FRONT:
				return 0;
			default:
				return 0;
			}
		}

		
		public void paintInstantly(Color color)
		{
			List<MeshRenderer> renderers = new List<MeshRenderer> ();
			foreach (VehiclePart part in parts)
			{
				renderers.Add (part.gameObject.GetComponent<MeshRenderer> ());
			}

			
			float timer = 0;
			float SMOOTH_SPEED = 0.1f;
			// Time.deltaTime is fixed within one call, so this runs about 0.1/deltaTime passes in
			// one frame. For example, at 0.02 s that is 5 passes, the last with factor 1, reaching
			// the target color.
			while (timer < SMOOTH_SPEED)
			{
				timer += Time.deltaTime;

				foreach(MeshRenderer renderer in renderers)
				{
					foreach (Material m in renderer.materials)
						m.color = Color.Lerp(renderer.material.color, color, timer/SMOOTH_SPEED);
				}
			}
		}
    }
}
