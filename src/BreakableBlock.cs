/*
 * Makes a block that collapses once the WaypointMovement instance has stood on a waypoint next to
 * it. Start records the neighbouring waypoints by probing six unit offsets; Update compares the
 * mover's position with them, starts a shake on the first match, and on a later frame calls Break
 * once the mover is rolling and not turning. Break removes those waypoints and runs Fall, which
 * moves the block downward for fallingTime and then destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BreakableBlock : MonoBehaviour {

	[Header("General")]
	public List<GameObject> adjacentWayPoints;
	/// <summary>
	/// readyToBreak latches on the first matching frame, and fallen stops Update for good after
	/// Break.
	/// </summary>
	public bool readyToBreak = false;
	public bool fallen = false;

	[Header("Falling")]
	public float fallingSpeed;
	public float fallingTime;
	public float shakingTime;
	public float shakingAmount;

	// Use this for initialization
	void Start ()
	{
		RaycastHit[] hits;
		// Each probe sweeps a 0.1-radius sphere a short way from a point one unit beyond the
		// centre, hitting only colliders on the Waypoints layer.
		hits = Physics.SphereCastAll(transform.position + new Vector3(0f,0f,1f),0.1f,Vector3.one * 0.1f, 0.1f, (1<<LayerMask.NameToLayer("Waypoints")));
		
		for(int i = 0; i<hits.Length; i++)
			{
				// The tag and the under-1.1 distance keep only waypoints about one unit away; one
				// at 1.0 is kept, one at 1.5 is dropped.
				if(hits[i].collider.gameObject.CompareTag("Waypoint") && Mathf.Abs(Vector3.Distance(transform.position, hits[i].collider.transform.position)) < 1.1f)
				{
						adjacentWayPoints.Add(hits[i].collider.gameObject);
				}
			}
			
			// The same probe runs for -z, then ±y and ±x; results are appended to whatever the
			// list already holds.
			hits = Physics.SphereCastAll(transform.position + new Vector3(0f,0f,-1f),0.1f,Vector3.one * 0.1f, 0.1f, (1<<LayerMask.NameToLayer("Waypoints")));
		
		for(int i = 0; i<hits.Length; i++)
			{
				if(hits[i].collider.gameObject.CompareTag("Waypoint") && Mathf.Abs(Vector3.Distance(transform.position, hits[i].collider.transform.position)) < 1.1f)
				{
						adjacentWayPoints.Add(hits[i].collider.gameObject);
				}
			}
			
			hits = Physics.SphereCastAll(transform.position + new Vector3(0f,1f,0f),0.1f,Vector3.one * 0.1f, 0.1f, (1<<LayerMask.NameToLayer("Waypoints")));
		
		for(int i = 0; i<hits.Length; i++)
			{
				if(hits[i].collider.gameObject.CompareTag("Waypoint") && Mathf.Abs(Vector3.Distance(transform.position, hits[i].collider.transform.position)) < 1.1f)
				{
						adjacentWayPoints.Add(hits[i].collider.gameObject);
				}
			}
			
			hits = Physics.SphereCastAll(transform.position + new Vector3(0f,-1f,0f),0.1f,Vector3.one * 0.1f, 0.1f, (1<<LayerMask.NameToLayer("Waypoints")));
		
		for(int i = 0; i<hits.Length; i++)
			{
				if(hits[i].collider.gameObject.CompareTag("Waypoint") && Mathf.Abs(Vector3.Distance(transform.position, hits[i].collider.transform.position)) < 1.1f)
				{
						adjacentWayPoints.Add(hits[i].collider.gameObject);
				}
			}
			
			hits = Physics.SphereCastAll(transform.position + new Vector3(1f,0f,0f),0.1f,Vector3.one * 0.1f, 0.1f, (1<<LayerMask.NameToLayer("Waypoints")));
		
		for(int i = 0; i<hits.Length; i++)
			{
				if(hits[i].collider.gameObject.CompareTag("Waypoint") && Mathf.Abs(Vector3.Distance(transform.position, hits[i].collider.transform.position)) < 1.1f)
				{
						adjacentWayPoints.Add(hits[i].collider.gameObject);
				}
			}
			
			hits = Physics.SphereCastAll(transform.position + new Vector3(-1f,0f,0f),0.1f,Vector3.one * 0.1f, 0.1f, (1<<LayerMask.NameToLayer("Waypoints")));
		
		for(int i = 0; i<hits.Length; i++)
			{
				if(hits[i].collider.gameObject.CompareTag("Waypoint") && Mathf.Abs(Vector3.Distance(transform.position, hits[i].collider.transform.position)) < 1.1f)
				{
						adjacentWayPoints.Add(hits[i].collider.gameObject);
				}
			}
			
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(fallen)
		{
			return;
		}
		if(!readyToBreak)
		{
			// Vector3 == in Unity allows a tiny tolerance, so this matches when the mover sits on
			// a neighbouring waypoint.
			Vector3 WaypointPos = WaypointMovement.instance.transform.position;

			for(int i = 0; i<adjacentWayPoints.Count; i++)
			{
				if(adjacentWayPoints[i].transform.position == WaypointPos)
				{
					readyToBreak = true;
					StartCoroutine(Shake());
					// Returning here puts the break check on a later frame, after the shake has
					// begun.
					return;
				}
			}
		}
		if(readyToBreak && !WaypointMovement.instance.turning && WaypointMovement.instance.rolling)
		{
			Break();
			fallen = true;
		}
	}
	public void Break()
	{
		// Ends a shake still running, so it no longer puts the block back while it falls.
		StopAllCoroutines();
		for(int i = 0; i<adjacentWayPoints.Count; i++)
		{
			// The destroyed waypoints stay in the list as destroyed references, but Update stops
			// reading it once fallen is set.
			Destroy(adjacentWayPoints[i]);
		}
        StartCoroutine(Fall());
	}

    public IEnumerator Fall()
    {
        AudioManager.instance.PlaySFX("Break");
        // Down is read once, so the fall keeps one direction even if the reference turns
        // afterwards.
        Vector3 down = -WaypointMovement.instance.reference.transform.up;
        float fallingCountdown = 0f;

        while (fallingCountdown < fallingTime)
        {
            // Distance covered is about fallingSpeed × fallingTime, e.g. 4 × 2 gives 8 units.
            transform.position += down * fallingSpeed * Time.deltaTime;
            fallingCountdown += Time.deltaTime;
            yield return null;
        }
        Destroy(this.gameObject);
    }

    public IEnumerator Shake()
    {
		Vector3 origin = transform.position;
		float shakingCountdown = 0f;
		while(shakingCountdown < shakingTime)
		{
			// Each frame the block jumps to a random point within shakingAmount of where the shake
			// began; the start position is restored at the end unless Break stops the shake first.
			transform.position = origin + Random.insideUnitSphere * shakingAmount;
			shakingCountdown+= Time.deltaTime;
			yield return null;
		}
		transform.position = origin;
		yield return null;
	}
}
