// Stand-in for Unity's UI, events and event system: components keep their state, nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public partial class UnityEvent
	{
		readonly List<UnityAction> m_Listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { m_Listeners.Add(call); }
		public void RemoveListener(UnityAction call) { m_Listeners.Remove(call); }
		public void RemoveAllListeners() { m_Listeners.Clear(); }
		public void Invoke() { foreach (UnityAction a in m_Listeners.ToArray()) a(); }
	}

	public partial class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { m_Listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { m_Listeners.Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in m_Listeners.ToArray()) a(arg0); }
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
		public bool raycastTarget = true;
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
		public bool IsInteractable() { return interactable; }
	}

	public partial class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public partial class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool m_IsOn;
		public bool isOn
		{
			get { return m_IsOn; }
			set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
		}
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
