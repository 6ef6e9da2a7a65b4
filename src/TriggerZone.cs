/*
 * Trigger volume that reacts to characters, props, or ragdoll characters' heads entering and
 * leaving. Each event first filters by component type, then by optional name and tag. It may
 * record the object, starts the enter or exit behavior tree with m.target and m.enter, and then
 * calls the OnEnter or OnExit delegate. For RagdollCharacter, the collider is walked up to its
 * nearest CharacterControl and only the head collider counts; these characters are not recorded,
 * and their exit does nothing. The recorded lists back IsCharacterInZone and the two count
 * methods.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;

public class TriggerZone : MonoBehaviour {

	public enum TriggerType {
		Character,
		RagdollCharacter,
		PropControl
	}

	public System.Action<GameObject> OnEnter;
	public System.Action<GameObject> OnExit;
	public TriggerType triggerType;
	public string triggerObjectName;
	/// <summary>
	/// An empty name or tag disables that filter; the name is checked first, and a mismatch on
	/// either ends the event.
	/// </summary>
	public string triggerObjectTag;

	[Header("Behaviors")]
	public BehaviorTree onEnterBehavior;
	public BehaviorTree onExitBehavior;

	[HeavyDutyInspector.Button("Create Behavior","editorCreateBehavior")]
	[HeavyDutyInspector.Comment("TriggerZone Behaviors support specific runtime variables. Use button below to easily create Behaviors with the supported variables pre-configured.")]
	public bool dummyButton;

	public bool registerCharactersInZone = true;
	/// <summary>
	/// Filled only while registerCharactersInZone is true; exits remove entries under the same
	/// filters, and List.Remove takes the first match.
	/// </summary>
	private List<CharacterControl> characterInZone = new List<CharacterControl>();

	public bool registerPropsInZone = true;
	private List<PropControl> propsInZone = new List<PropControl>();

	/// <summary>
	/// Linear search using Unity object equality, so an entry that has been destroyed no longer
	/// matches a live reference.
	/// </summary>
	public bool IsCharacterInZone(CharacterControl cc){
		foreach (CharacterControl o in characterInZone) {
			if (cc == o) {
				return true;
			}
		}
		return false;
	}

	public int CharactersInZoneCount(){
		return characterInZone.Count;
	}

	public int PropsInZoneCount(){
		return propsInZone.Count;
	}
		
	void OnTriggerEnter(Collider other) {
		if (triggerType == TriggerType.Character) {
			CharacterControl cc = other.gameObject.GetComponent<CharacterControl> ();
			if (cc != null) {
				//triggers with type/tag/layer
				if (!string.IsNullOrEmpty (triggerObjectName) && triggerObjectName != other.gameObject.name) {
					return;
				} else if (!string.IsNullOrEmpty (triggerObjectTag) && triggerObjectTag != other.gameObject.tag) {
					return;
				}

				if (registerCharactersInZone) {
					characterInZone.Add (cc);
				}

				if (onEnterBehavior != null) {
					StartBehavior (onEnterBehavior, cc.gameObject, true);
				}

				if (OnEnter != null) {
					OnEnter (cc.gameObject);
				}
			}
		} else if (triggerType == TriggerType.PropControl) {
			PropControl pc = other.gameObject.GetComponent<PropControl> ();
			if (pc != null) {
				//triggers with type/tag/layer
				if (!string.IsNullOrEmpty (triggerObjectName) && triggerObjectName != other.gameObject.name) {
					return;
				} else if (!string.IsNullOrEmpty (triggerObjectTag) && triggerObjectTag != other.gameObject.tag) {
					return;
				}

				if (registerPropsInZone) {
					propsInZone.Add (pc);
				}

				if (onEnterBehavior != null) {
					StartBehavior (onEnterBehavior, pc.gameObject, true);
				}

				if (OnEnter != null) {
					OnEnter (pc.gameObject);
				}
			}
		} else if (triggerType == TriggerType.RagdollCharacter) {
			
			// Ragdoll limbs carry their own colliders, so the owning character is found by walking
			// up from the limb that touched the zone.
			CharacterControl cc = GetOuterCharacterControl (other.gameObject);

			if (cc) {
				//triggers with type/tag/layer
				if (!string.IsNullOrEmpty (triggerObjectName) && triggerObjectName != cc.gameObject.name) {
					return;
				} else if (!string.IsNullOrEmpty (triggerObjectTag) && triggerObjectTag != cc.gameObject.tag) {
					return;
				}

				Transform ht = cc.GetHeadTransform ();
				// Only the head's collider fires. If an arm and the head both enter, the arm is
				// ignored and the event fires once, for the head.
				if (ht != null && ht.gameObject == other.gameObject) { //the body part that trigger is headTransform

					if (onEnterBehavior != null) {
						StartBehavior (onEnterBehavior, cc.gameObject, true);
					}

					if (OnEnter != null) {
						OnEnter (cc.gameObject);
					}

				}
			}
		}

	}

	CharacterControl GetOuterCharacterControl(GameObject go){
		CharacterControl cc = null;
		// Starts at the object itself and stops at the first CharacterControl found; it returns
		// null if the whole parent chain has none.
		for (Transform t = go.transform; t != null; t = t.parent) {
			cc = t.GetComponent<CharacterControl> ();
			if (cc != null) {
				break;
			}
		}
		return cc;
	}

	void OnTriggerExit(Collider other) {
		if (triggerType == TriggerType.Character) {
			CharacterControl cc = other.gameObject.GetComponent <CharacterControl>();
			if (cc != null) {
				//triggers with type/tag/layer
				if (!string.IsNullOrEmpty (triggerObjectName) && triggerObjectName != other.gameObject.name) {
					return;
				} else if (!string.IsNullOrEmpty (triggerObjectTag) && triggerObjectTag != other.gameObject.tag) {
					return;
				}
				if (registerCharactersInZone) {
					characterInZone.Remove (cc);
				}

				if (onExitBehavior != null) {
					// Exit passes false as m.enter, so one tree assigned to both slots can tell
					// the two cases apart.
					StartBehavior (onExitBehavior, cc.gameObject, false);
				}

				if (OnExit != null) {
					OnExit (cc.gameObject);
				}

			}
		} else if (triggerType == TriggerType.PropControl) {
			PropControl pc = other.gameObject.GetComponent <PropControl>();
			if (pc != null) {
				//triggers with type/tag/layer
				if (!string.IsNullOrEmpty (triggerObjectName) && triggerObjectName != other.gameObject.name) {
					return;
				} else if (!string.IsNullOrEmpty (triggerObjectTag) && triggerObjectTag != other.gameObject.tag) {
					return;
				}
				if (registerPropsInZone) {
					propsInZone.Remove (pc);
				}

				if (onExitBehavior != null) {
					StartBehavior (onExitBehavior, pc.gameObject, false);
				}

				if (OnExit != null) {
					OnExit (pc.gameObject);
				}
			}
		} else if (triggerType == TriggerType.RagdollCharacter) {
		}
	}

	/// <summary>
	/// The same tree instance is reused for every event, so each call overwrites m.target and
	/// m.enter before enabling it again.
	/// </summary>
	protected void StartBehavior(BehaviorTree bt, GameObject go, bool onEnter){
		if (bt == null) {
			return;
		}

		BTUtil.SetGameObject (bt, "m.target", go);
		BTUtil.SetBool (bt, "m.enter", onEnter);
		bt.EnableBehavior ();
	}

}
