/*
 * Swaps the materials of this object's renderers for an effect material while the component is
 * enabled, and puts the originals back when it is disabled. Awake collects either every child
 * renderer or only this object's own renderer. OnEnable, OnDisable and the effect setter call
 * EnableEffect and DisableEffect. Those two methods share the _enabled flag and the _ms array,
 * which saves each renderer's material at the same index as the renderer.
 */
using HeavyDutyInspector;
using UnityEngine;


public class ObjectShaderFX : MonoBehaviour
{
	[SerializeField]
	private EffectHandler _effect;

	public bool allRenderers = true;

	[HideConditional("_effect", (int)EffectHandler.CustomMaterial)]
	public Material effectMaterial;

	[HideConditional("_effect", (int)EffectHandler.SilhouetteDiffuse)]
	public Color mainColor = Color.white;

	[HideConditional("_effect", (int)EffectHandler.SilhouetteDiffuse, (int)EffectHandler.SilhouetteOutline)]
	public Color outlineColor = Color.black;

	[HideConditional("_effect", (int)EffectHandler.SilhouetteDiffuse, (int)EffectHandler.SilhouetteOutline)]
	public float outlineWidth = 0.006f;

	private Material _m;
	private bool _enabled;

	private Renderer[] _rs = new Renderer[0];
	private Material[] _ms;

	public enum EffectHandler {
		None,
		CustomMaterial,
		SilhouetteOutline,
		SilhouetteDiffuse
	}

	public EffectHandler effect
	{
		get { return _effect; }
		// Setting the same value does nothing; otherwise the old effect is undone first, so the
		// originals are restored before the new effect saves them again.
		set { if (value != _effect) { if (_enabled) DisableEffect (); _effect = value; EnableEffect (); } }
	}

	void Awake ()
	{
		if (allRenderers) {
			_rs = transform.GetComponentsInChildren<Renderer> ();
			// If no renderer is found, _rs is empty and _ms stays null, so the loops in
			// EnableEffect and DisableEffect do nothing.
			if (_rs != null && _rs.Length > 0)
				_ms = new Material[_rs.Length];
		} else {
			var rs = GetComponent<Renderer> ();
			if (rs) {
				_rs = new Renderer[] {rs};
				_ms = new Material[] {null};
			}
		}
	}

	private void OnEnable ()
	{
		EnableEffect ();
	}

	void OnDisable ()
	{
		DisableEffect ();
	}

	void EnableEffect ()
	{
		// This guard stops a second call from overwriting the saved originals with effect
		// materials.
		if (_enabled)
			return;
		if (_effect == EffectHandler.None)
			return;

		int i = 0;

		foreach (Renderer renderer in _rs) {
			// The material is saved at the renderer's index before the switch replaces it, so
			// DisableEffect can put it back in the same slot.
			_ms [i] = renderer.material;
			i++;

			switch (_effect) {
				case EffectHandler.CustomMaterial:
					_CustomMaterial (renderer);
					break;
				case EffectHandler.SilhouetteDiffuse:
					_SilhouetteDiffuse (renderer);
					break;
				case EffectHandler.SilhouetteOutline:
					_SilhouetteOutline (renderer);
					break;
			}
		}

		_enabled = true;
	}

	void DisableEffect ()
	{
		if (!_enabled) {
			return;
		}

		int i = 0;

		foreach (Renderer renderer in _rs) {
			// The silhouette materials were made for this effect, so they go as they are replaced.
			if (_effect != EffectHandler.CustomMaterial)
				Destroy (renderer.sharedMaterial);
			renderer.material = _ms [i];
			i++;
		}

		_enabled = false;
	}

	void _CustomMaterial (Renderer r)
	{
		r.material = effectMaterial;
	}

	void _SilhouetteDiffuse (Renderer r)
	{
		var m = new Material (Shader.Find ("FenmeLin/Silhouetted Diffuse"));
		// Copying from the current material carries its properties over; the color and outline
		// values set after it override the copied ones.
		m.CopyPropertiesFromMaterial (r.material);
		m.color = mainColor;
		m.SetColor ("_OutlineColor", outlineColor);
		m.SetFloat ("_Outline", outlineWidth);
		r.material = m;
	}

	void  _SilhouetteOutline (Renderer r)
	{
		var m = new Material (Shader.Find ("FenmeLin/Silhouette Only"));
		m.CopyPropertiesFromMaterial (r.material);
		m.SetColor ("_OutlineColor", outlineColor);
		m.SetFloat ("_Outline", outlineWidth);
		r.material = m;
	}
}
