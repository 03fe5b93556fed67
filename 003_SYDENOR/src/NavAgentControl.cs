/*
 * Wraps a NavMeshAgent on the same object, adding one in Awake if none is there and tuning its
 * speed, turning, acceleration and avoidance. MoveTo, Stop and Resume do nothing while the agent
 * is inactive or disabled.
 */
using UnityEngine;
using UnityEngine.AI;

public class NavAgentControl : MonoBehaviour {
	NavMeshAgent agent;
	
	public float desiredMagnitude
	{
		get{
			if(agent == null)
				return 0f;

			return agent.desiredVelocity.magnitude;
		}
	}

	void Awake()
	{
		agent = GetComponent<NavMeshAgent>();
		if(agent == null)
		{
			agent = gameObject.AddComponent<NavMeshAgent>();
		}
		agent.enabled = true;
		agent.obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		agent.angularSpeed = 360;
		agent.speed = 2.5f;
		// Multiplies whatever acceleration the agent already had, rather than setting a fixed
		// value.
		agent.acceleration *= 6;

		CapsuleCollider col = GetComponent<CapsuleCollider>();
		if(col != null){

			// Keeps the agent radius 0.2 under the capsule's but at least 0.1: capsule radius 0.5
			// gives 0.3, radius 0.25 gives 0.1.
			agent.radius = Mathf.Max(col.radius - 0.2f, 0.1f);
		}
	}

	void OnDestroy()
	{
		agent = null;
	}

	public void Stop()
	{
		if( !agent.isActiveAndEnabled)
			return;

		agent.Stop();
	}

	public void Resume()
	{
		if( !agent.isActiveAndEnabled)
			return;

		agent.Resume();
	}

	public void SetMoveSpeed(float speed)
	{
		agent.speed = speed;
	}

	public void MoveTo(Vector3 pos)
	{
		if( !agent.isActiveAndEnabled)
			return;

		Resume();

		agent.SetDestination(pos);
	}

	public void SetObstacleAvoidanceType(ObstacleAvoidanceType type)
	{
		agent.obstacleAvoidanceType = type;
	}
}
