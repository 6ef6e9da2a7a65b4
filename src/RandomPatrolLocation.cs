/*
 * Places this object, and the assigned character if any, at a random unused light location when
 * the scene starts. The first instance to run builds a static pool, shared by all instances, from
 * locations tagged LocationLight but not LocationUsed. Each pick is tagged LocationUsed and
 * removed from the pool, so later instances draw different spots. With a character, only locations
 * its NavMeshAgent can fully reach are taken, and the character is turned toward a point ahead of
 * the player-start door.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FenmeLin.MultiTag;

public class RandomPatrolLocation : MonoBehaviour
{
    public CharacterControl assignStart;
    public bool randomizeStartDelay = true;

    static List<Location> _locations = null;

	IEnumerator Start ()
    {
        // Waiting until the end of the frame lets Start run on the scene's other objects first.
        yield return new WaitForEndOfFrame();

        if(_locations == null)
        {
            _locations = new List<Location>();
            Location[] locations = FindObjectsOfType<Location>();
            foreach (Location l in locations)
            {
                if (Tags.HasTag(l.gameObject, "LocationLight") && !Tags.HasTag(l.gameObject, "LocationUsed"))
                {
                    _locations.Add(l);
                }
            }
        }

        RandomizeWaypoint();
	}

    void OnDestroy()
    {
        // Destroying any instance clears the shared pool; the next Start rebuilds it, and the
        // LocationUsed tag keeps spots already taken out.
        _locations = null;
    }

    private void RandomizeWaypoint()
    {
        if(_locations.Count > 0)
        {
            int chooseWaypoint = Random.Range(0, _locations.Count);

            Location locationPlace = _locations[chooseWaypoint];
            if (locationPlace != null)
            {
                if (assignStart != null)
                {
                    NavMeshAgent navAgent = assignStart.GetComponent<NavMeshAgent>();
                    NavMeshPath path = new NavMeshPath();
                    navAgent.CalculatePath(locationPlace.transform.position, path);
                    // Steps forward through at most Count more candidates, wrapping to 0; with
                    // Count 3 and a first pick of 2, it tries 0, 1, then 2.
                    for (int pathAttempts = _locations.Count; path.status != NavMeshPathStatus.PathComplete && pathAttempts > 0; pathAttempts--)
                    {
                        chooseWaypoint++;
                        if (chooseWaypoint >= _locations.Count)
                        {
                            chooseWaypoint = 0;
                        }

                        locationPlace = _locations[chooseWaypoint];
                        path = new NavMeshPath();
                        navAgent.CalculatePath(locationPlace.transform.position, path);
                    }

                    // If no candidate is reachable, the character's own position is used and no
                    // location is consumed.
                    if (path.status != NavMeshPathStatus.PathComplete)
                    {
                        transform.position = assignStart.transform.position;
                    }
                    else
                    {
                        // The last path corner is the reachable end point on the NavMesh.
                        transform.position = path.corners[path.corners.Length - 1];

                        Tags.AddTag(locationPlace.gameObject, "LocationUsed");
                        _locations.Remove(locationPlace);
                    }
                }
                else
                {
                    transform.position = locationPlace.transform.position;

                    Tags.AddTag(locationPlace.gameObject, "LocationUsed");
                    _locations.Remove(locationPlace);
                }
            }

            if (assignStart != null)
            {
                assignStart.transform.position = transform.position;
                assignStart.transform.LookAt(LookAwayPos());
            }
        }
    }

    private Vector3 LookAwayPos()
    {
        Vector3 lookAwayPoint = Vector3.zero;
        RandomDoor[] doors = FindObjectsOfType<RandomDoor>();
        foreach (RandomDoor door in doors)
        {
            if(door.IsPlayerStart())
            {
                Vector3 current = door.transform.position;
                // The door is moved 100 units along its local forward to read that point, then put
                // back. With no player-start door, the character faces the world origin.
                door.transform.Translate(Vector3.forward * 100f, Space.Self);
                lookAwayPoint = door.transform.position;
                door.transform.position = current;

                break;
            }
        }

        return lookAwayPoint;
    }
}
