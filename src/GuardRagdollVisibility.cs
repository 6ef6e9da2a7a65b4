/*
 * Sets a guard's two visibility modifiers according to whether any switched-on light reaches it.
 * Lights are checked in turn, and a guard inside a light's radius counts as lit. For raycast
 * lights it counts only if a ray from one unit above the guard first hits that same light. The
 * first lit light ends the search.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuardRagdollVisibility : MonoBehaviour {

    private CharacterControl _guard;

    // Use this for initialization
    void Start () {
        _guard = GetComponent<CharacterControl>();		
	}

    public void RecalculateRagdollVisibility() {
        Debug.Log("RECALCULATE VISIBILITY OF GUARD!");

        List<LightHandler> lights = LightHandler.GetAllLights();

        bool isInLight = false;

        foreach (LightHandler light in lights) {
            if (light.IsOn(true)) {
                float distance = Vector3.Distance(_guard.GetPosition(), light.lightDetection.transform.position);
                if (distance <= light.lightDetection.lightRadius) {
                    if (light.lightDetection.raycastLight) {
                        Vector3 start = _guard.GetPosition() + Vector3.up;
                        Vector3 lightPos = light.transform.position;

                        Vector3 rayDir = lightPos - start;
                        Debug.DrawRay(start, rayDir, Color.blue, 5.0f);

                        RaycastHit hit;

                        // Inverting the mask makes the ray hit every layer except those set in
                        // 256.
                        LayerMask fowMask = 256;
                        fowMask = ~fowMask;

                        if (Physics.Raycast(start, rayDir.normalized, out hit, Mathf.Infinity, fowMask))
                        {
                            // Any other collider hit first blocks this light, and the loop moves
                            // on to the next one.
                            if (hit.collider.gameObject.GetComponent<LightHandler>() == light) {
                                Debug.Log("In light (raycasted)");
                                isInLight = true;

                                break;
                            }
                        }
                    }
                    else {
                        Debug.Log("In light (distance)");
                        isInLight = true;

                        break;
                    }
                }
            }
        }

        // The lit and unlit cases swap which of the two modifiers gets 0.5 and which gets 0.
        if (isInLight) {
            _guard.SetVisibilityModifier(0.5f, false);
            _guard.SetVisibilityModifier(0, true);
        }
        else {
            _guard.SetVisibilityModifier(0, false);
            _guard.SetVisibilityModifier(0.5f, true);
        }

    
    }
}
