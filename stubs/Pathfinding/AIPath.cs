// Small working replacement for the A* Pathfinding Project's AIPath, Seeker and modifiers. There is
// no level geometry to search, so a path is the straight line to the target with a point every unit.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public class Path
	{
		public List<Vector3> vectorPath = new List<Vector3>();
	}

	/// <summary>Searches when enabled with a target, when the target changes, every repathRate seconds and on SearchPath().</summary>
	public class AIPath : MonoBehaviour
	{
		Transform trTarget;
		public float speed = 3;
		public float turningSpeed = 5;
		public float repathRate = 0.5f;
		public float pickNextWaypointDist = 2;
		public bool canMove = true;
		public int totalPoints;
		public int totalPointsRemaining;
		Path path;
		int intNext;
		bool blnSearch;
		float fltNextRepath;

		public Transform target
		{
			get { return trTarget; }
			set
			{
				if (trTarget == value) return;
				trTarget = value;
				blnSearch = value != null;
			}
		}

		void OnEnable() { blnSearch = trTarget != null; }

		/// <summary>The search is done on this component's next update, as the real one answers later.</summary>
		public void SearchPath() { blnSearch = trTarget != null; }

		void Search()
		{
			blnSearch = false;
			fltNextRepath = Time.time + repathRate;
			path = new Path();
			Vector3 v3From = transform.position;
			Vector3 v3To = trTarget.position;
			v3To.y = v3From.y;
			float fltLength = Vector3.Distance(v3From, v3To);
			int intCount = Mathf.CeilToInt(fltLength);
			for (int i = 1; i <= intCount; i++) path.vectorPath.Add(Vector3.MoveTowards(v3From, v3To, i));
			intNext = 0;
			totalPoints = intCount;
			totalPointsRemaining = intCount;
		}

		void Update()
		{
			if (trTarget != null && (blnSearch || Time.time >= fltNextRepath)) Search();
			if (!canMove || path == null || intNext >= path.vectorPath.Count) return;
			Vector3 v3Point = path.vectorPath[intNext];
			Vector3 v3Step = v3Point - transform.position;
			if (v3Step.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(v3Step), Time.deltaTime * turningSpeed);
			transform.position = Vector3.MoveTowards(transform.position, v3Point, speed * Time.deltaTime);
			if (Vector3.Distance(transform.position, v3Point) < 0.01f)
			{
				intNext++;
				totalPointsRemaining = path.vectorPath.Count - intNext;
			}
		}
	}

	public class MonoModifier : MonoBehaviour
	{
		public int priority;
	}

	/// <summary>Varies a path by penalising the nodes of earlier paths; a straight path has none to vary.</summary>
	public class AlternativePath : MonoModifier
	{
		public int penalty = 1000;
	}

	public class Seeker : MonoBehaviour
	{
		public readonly List<MonoModifier> lstModifiers = new List<MonoModifier>();
		public void RegisterModifier(MonoModifier modifier) { lstModifiers.Add(modifier); }
	}
}
