/*
 * Keeps a two-point curve on this object and moves the missile along it, once per frame, from
 * fire. Start must run before setPoints, because it creates the curve that setPoints clears and
 * refills.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissileLauncher : MonoBehaviour
{

	BezierCurve curve;

	BezierPoint pointA;
	BezierPoint pointB;

	[SerializeField]
	public Transform missile;

	[SerializeField]
	public EllipsoidParticleEmitter trail;

	[SerializeField]
	public float arcSize = 50;

	void Start()
	{
		curve = gameObject.AddComponent<BezierCurve>();
	}

	/// <summary>
	/// Each overload returns this, so fire can be chained after it.
	/// </summary>
	public MissileLauncher setPoints(GameObject source, GameObject destination)
	{
		setPoints(source.gameObject.transform.position, destination.transform.position);

		return this;
	}

	public MissileLauncher setPoints(MonoBehaviour source, GameObject destination)
	{
		setPoints(source.gameObject.transform.position, destination.transform.position);

		return this;
	}

	public MissileLauncher setPoints(GameObject source, MonoBehaviour destination)
	{
		setPoints(source.gameObject.transform.position, destination.transform.position);

		return this;
	}

	public MissileLauncher setPoints(MonoBehaviour source, MonoBehaviour destination)
	{
		setPoints(source.gameObject.transform.position, destination.transform.position);

		return this;
	}

	public void setPoints(Vector3 source, Vector3 destination)
	{

		// Clearing first keeps exactly two points, so the old path leaves nothing behind.
		curve.RemovePoints();

		pointA = curve.AddPointAt(source);
		pointB = curve.AddPointAt(destination);

		pointA.handle2 = Vector3.up * arcSize;
		pointB.handle1 = Vector3.up * arcSize;
	}

	public IEnumerator fire(float time)
	{

		missile.gameObject.SetActive(true);

		trail.emit = true;

		float i = 0;
		// With time 2, each frame adds deltaTime times 0.5, so i reaches 1 after about two
		// seconds.
		float rate = 1.0f / time;

		// The last frame draws at i just below 1, so the missile never sits exactly on the
		// destination.
		while (i < 1.0f)
		{
			missile.position = BezierCurve.GetPoint(pointA, pointB, i);
			missile.rotation = BezierCurve.GetRotation(pointA, pointB, i);

			i += Time.deltaTime * rate;
			yield return null;
		}

		trail.emit = false;

		missile.transform.position = Vector3.down * 50;
	}
}
