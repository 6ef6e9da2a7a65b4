// Stand-in for Unity's UI, events and event system: components keep their state, nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public partial class UnityEvent
	{
		readonly List<UnityAction> m_Listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { m_Listeners.Add(call); }
		public void RemoveListener(UnityAction call) { m_Listeners.Remove(call); }
		public void Invoke() { foreach (UnityAction a in m_Listeners.ToArray()) a(); }
	}

}

namespace UnityEngine.EventSystems
{
	public partial class UIBehaviour : MonoBehaviour
	{
		public bool IsActive() { return isActiveAndEnabled; }
	}

	public partial class EventSystem : UIBehaviour
	{
		public static EventSystem current { get { return Object.FindObjectOfType<EventSystem>(); } }
		public GameObject currentSelectedGameObject { get; private set; }
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
		public BaseInputModule currentInputModule { get; private set; }

		// The active module is the first enabled one on this object.
		public void UpdateModules() { currentInputModule = GetComponents<BaseInputModule>().FirstOrDefault(m => m.isActiveAndEnabled); }
		void OnEnable() { UpdateModules(); }
		void Update()
		{
			UpdateModules();
			if (currentInputModule != null) currentInputModule.Process();
		}
	}

	public abstract partial class BaseInputModule : UIBehaviour
	{
		/// <summary>
		/// Unity declares Process abstract; here the base gives an empty body.
		/// </summary>
		public virtual void Process() { }
	}
	public abstract partial class PointerInputModule : BaseInputModule { }
	public partial class StandaloneInputModule : PointerInputModule { }
	public partial class TouchInputModule : PointerInputModule { }
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public partial class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public partial class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public partial class Text : Graphic
	{
		public string text = "";
	}

	public partial class Selectable : UIBehaviour
	{
		public bool interactable = true;
		/// <summary>
		/// Only this field counts here, while Unity also asks any enclosing CanvasGroup whether it
		/// allows interaction.
		/// </summary>
		public bool IsInteractable() { return interactable; }
	}

	public partial class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public partial class Toggle : Selectable
	{
		public bool isOn;
	}

	public partial class InputField : Selectable
	{
		public string text = "";
	}
}

namespace UnityEngine.SceneManagement
{
	public static partial class SceneManager
	{
		public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
	}
}
