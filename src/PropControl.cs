/*
 * Tags this object and all its descendants "Prop" at Start, then turns initialization, hits and UI
 * select/deselect into two outputs each: an optional behavior tree is started first, then the
 * matching C# delegate fires if anyone subscribed. Every tree started receives this GameObject and
 * the running damage total.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class PropControl : MonoBehaviour {

	public System.Action OnInitialized;
	public System.Action<int> OnHit;
	public System.Action OnSelectUI;
	public System.Action OnDeselectUI;

	#region Behaviors

	[Header("Behaviors")]
	public BehaviorTree onInitialized;
	public BehaviorTree onHit;
	public BehaviorTree onSelectUI;
	public BehaviorTree onDeselectUI;


	[HeavyDutyInspector.Button("Create Behavior", "editorCreateBehavior", true)]
	[HeavyDutyInspector.Comment("PropControl Behaviors support specific runtime variables. Use button below to easily create Behaviors with the supported variables pre-configured.", HeavyDutyInspector.CommentType.None)]
	public bool dummyButton;
	#endregion

	private GameManager _gm;
	private int        _damage;

	void Start() {
		SetPropTagRecursively( transform );

		FireInitializedEvent();
	}

	public void ApplyDamage( int damage ) {
		// Damage accumulates, so trees read the total while OnHit gets only this hit; hits of 3
		// then 5 give trees 8 and OnHit 5.
		_damage += damage;

		FireHitEvent( damage );
	}

	void OnWeaponHit( int damage ) {
		ApplyDamage( damage );
	}

	void _OnSelectUI() {
		FireSelectEvent();
	}

	void _OnDeselectUI() {
		FireDeselectEvent();
	}

	void FireInitializedEvent() {
		StartBehavior( onInitialized );

		if ( OnInitialized != null ) {
			OnInitialized();
		}
	}

	void FireSelectEvent() {
		StartBehavior( onSelectUI );

		if ( OnSelectUI != null ) {
			OnSelectUI();
		}
	}

	void FireDeselectEvent() {
		StartBehavior( onDeselectUI );

		if ( OnDeselectUI != null ) {
			OnDeselectUI();
		}
	}

	void FireHitEvent( int damage ) {
		StartBehavior( onHit );

		if ( OnHit != null ) {
			OnHit( damage );
		}
	}

	protected void StartBehavior( BehaviorTree bt ) {
		// An unassigned tree is skipped, but the caller still fires its delegate.
		if ( bt == null ) {
			return;
		}

		BTUtil.SetGameObject( bt, "m.prop", gameObject );

		BTUtil.SetInt( bt, "m.damage", _damage );

		// Variables are written before enabling so the tree starts with current values.
		bt.EnableBehavior();
	}

	protected void SetPropTagRecursively( Transform trans ) {
		string propTag = "Prop";

		trans.gameObject.tag = propTag;

		// Leaf transforms end the recursion here.
		if ( trans.childCount > 0 ) {
			foreach ( Transform child in trans ) {
				SetPropTagRecursively( child );
			}
		}
	}
}
