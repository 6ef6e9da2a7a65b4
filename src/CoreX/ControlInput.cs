using UnityEngine;
using Rewired;
using UnityEngine.EventSystems;

namespace CoreX
{
	// ControlInput class wraps access to Rewired input manager.
	public class ControlInput : MonoBehaviour
	{
		/**
		 * Axis buttons to use with the GetAxis() method.
		 */
		public const string _HORIZONTAL = "Horizontal";
		public const string _VERTICAL = "Vertical";
		public const string _SUBMIT = "Submit";
		public const string _BACK = "Back"; 
        public const string _CANCEL = "Cancel";

		/**
		 * Button names (not axis) to use with the GetButton() methods.
		 */
		public const string _CONTROLLER_DPAD_RIGHT = "Controller.DPad.Right";
		public const string _CONTROLLER_DPAD_UP = "Controller.DPad.Up";
		public const string _CONTROLLER_DPAD_LEFT = "Controller.DPad.Left";
		public const string _CONTROLLER_DPAD_DOWN = "Controller.DPad.Down";
		public const string _CONTROLLER_START = "Controller.Start"; 
		public const string _CONTROLLER_BACK = "Controller.Back";
		public const string _JOYSTICK_DPAD_RIGHT = "Joystick.DPad.Right";
		public const string _JOYSTICK_DPAD_UP = "Joystick.DPad.Up";
		public const string _JOYSTICK_DPAD_LEFT = "Joystick.DPad.Left";
		public const string _JOYSTICK_DPAD_DOWN = "Joystick.DPad.Down";
		public const string _JOYSTICK_LEFTSTICK_HORIZONTAL = "Joystick.LeftStick.Horizontal";
		public const string _JOYSTICK_LEFTSTICK_VERTICAL = "Joystick.LeftStick.Vertical";
		public const string _JOYSTICK_RIGHTSTICK_HORIZONTAL = "Joystick.RightStick.Horizontal";
		public const string _JOYSTICK_RIGHTSTICK_VERTICAL = "Joystick.RightStick.Vertical";
		public const string _JOYSTICK_LEFTTRIGGER = "Joystick.LeftTrigger"; 
		public const string _JOYSTICK_RIGHTTRIGGER = "Joystick.RightTrigger";
		public const string _JOYSTICK_X_BUTTON = "Joystick.X";
		public const string _JOYSTICK_Y_BUTTON = "Joystick.Y";
		public const string _JOYSTICK_B_BUTTON = "Joystick.B";
		public const string _JOYSTICK_A_BUTTON = "Joystick.A";
		public const string _JOYSTICK_LEFTBUMPER = "Joystick.LeftBump";
		public const string _JOYSTICK_RIGHTBUMPER = "Joystick.RightBump";
		public const string _REMOTE_ALTBUTTON = "Remote.AltButton";
		
		Settings _settings;
		BuildProfile _bp;
		Player _player;
		CustomController _controller;
		bool _rewiredOn;
		bool _blockCustom = false;
        
		/// <summary>
		/// Rewired must be set up first, because patching event systems only runs when _rewiredOn
		/// is true.
		/// </summary>
		void SystemInit(GameObject sett)
		{
			_settings = sett.GetComponent<Settings>();
			_bp = _settings.BuildProfile;
			InitRewired();
		    PatchEventSystems();
		}
		
		/// <summary>
		/// Leaves _rewiredOn false when Rewired is disabled in the build profile, when there is no
		/// InputManager or when player 0 is missing; every input query then falls back to Unity
		/// input.
		/// </summary>
		void InitRewired()
		{
			InputManager inputManager = FindObjectOfType<InputManager>();
			if (!_bp.disableRewired)
			{
				if (inputManager != null)
				{
					_player = ReInput.players.GetPlayer(0);
					if (_player != null)
					{
						// only set up for fallback inputs if allowing "fallback" on _player
						if (_bp.enableFallbackController)
						{
							// use the CustomController (arrow keys, Space, Return) with rewired
							// so we can run rewired off keyboard
							_controller = _player.controllers.GetControllerWithTag<CustomController>("CoreX_Fallback");
							// The keyboard hook is registered only when the tagged controller
							// exists, so the update handler can use _controller without a null
							// check.
							if (_controller != null)
							{
								ReInput.InputSourceUpdateEvent += onUpdateRewiredFallbackInput;
							}
						}
						// Rewired counts as on even when the fallback controller is missing or not
						// enabled.
						_rewiredOn = true;
					}
					else
					{
						Debug.LogError("[core-x] No Rewired Player (0) available - Rewired Input through CoreX disabled");
						_rewiredOn = false;
					}
				}
				else
				{
					Debug.LogWarning("[core-x] No Rewired InputManager found - Rewired Input through CoreX disabled");
					_rewiredOn = false;
				}
			}
			else
			{
				_rewiredOn = false;
			}
		}

        /// <summary>
        /// Newly loaded scenes bring their own event systems, so each load patches them again.
        /// </summary>
        void OnLevelWasLoaded(int level)
        {
            PatchEventSystems();
        }

        void OnDestroy()
        {
            // the keyboard hook is static, so it goes with this object
            ReInput.InputSourceUpdateEvent -= onUpdateRewiredFallbackInput;
        }

        /// <summary>
        /// alwaysUpdateModules is not passed on, so PatchEventSystem always receives the default
        /// false from here.
        /// </summary>
        private void PatchEventSystems(bool alwaysUpdateModules = false)
        {
            if (_rewiredOn && _bp.autoPatchEventSystem)
            {
                EventSystem[] eventSystems = FindObjectsOfType<EventSystem>();
                foreach(EventSystem es in eventSystems)
                {
                    PatchEventSystem(es);
                }
            }
        }

        /// <summary>
        /// Makes one event system take UI input through Rewired: keeps or enables a CoreX or
        /// Rewired module, adds a CoreX module when neither exists, disables Unity's standalone
        /// module and makes sure a touch module exists.
        /// </summary>
        private void PatchEventSystem(EventSystem eventSystem, bool alwaysUpdateModules = false)
        {
            CoreXStandaloneInputModule myInputModule = eventSystem.GetComponent<CoreXStandaloneInputModule>();
            StandaloneInputModule unityInputModule = eventSystem.GetComponent<StandaloneInputModule>();
            TouchInputModule touchInputModule = eventSystem.GetComponent<TouchInputModule>();
            bool updateModules = false;

            if (myInputModule)// if this is already a CoreXStandaloneInputModule - make sure it's enabled
            {
                if (!myInputModule.enabled)
                {
                    myInputModule.enabled = true;
                    updateModules = true;
                }
            }
            else // else if it's not some other rewired input module - replace with our own rewired connection
            {
                Rewired.Integration.UnityUI.RewiredStandaloneInputModule rewiredStandaloneInputModule = eventSystem.gameObject.GetComponent<Rewired.Integration.UnityUI.RewiredStandaloneInputModule>();
                if (rewiredStandaloneInputModule != null)
                {
                    if (!rewiredStandaloneInputModule.enabled)
                    {
                        rewiredStandaloneInputModule.enabled = true;
                        updateModules = true;
                    }
                    
                }
                else // if no input modules exist at ALL - create our rewired input module
                {
                    // Only added when neither a CoreX nor a Rewired module is present.
                    myInputModule = eventSystem.gameObject.AddComponent<CoreXStandaloneInputModule>();
                    myInputModule.UseAllRewiredGamePlayers = true;
                    myInputModule.allowActivationOnMobileDevice = true;
                    myInputModule.allowMouseInputIfTouchSupported = false;
                    myInputModule.MoveOneElementPerAxisPress = true;
                    updateModules = true;
                }
            }


            if (unityInputModule && unityInputModule.enabled) // if there is a unity input module, it's enabled... turn it off - else all unity ui can listen to unity input too
            {
                unityInputModule.enabled = false;
                updateModules = true;
            }

            if (touchInputModule == null) // no touch input module? add one
            {
                // Adding this module does not set updateModules.
                eventSystem.gameObject.AddComponent<TouchInputModule>();                
            }

            // Rebuilds the event system's module list only when a module was enabled, disabled or
            // added, apart from the touch module.
            if (updateModules || alwaysUpdateModules)
            {
                eventSystem.UpdateModules();
            }
        }

		public void BlockFallbackController(bool block)
		{
			_blockCustom = block;
		}
        
		/// <summary>
		/// Runs on Rewired's input source update and copies key states into the fallback
		/// controller's buttons. While blocked, no values are written.
		/// </summary>
		void onUpdateRewiredFallbackInput()
		{
			if (_blockCustom == false)
			{
				_controller.SetButtonValueById(0, Input.GetKey(KeyCode.DownArrow));
				_controller.SetButtonValueById(1, Input.GetKey(KeyCode.UpArrow));
				_controller.SetButtonValueById(2, Input.GetKey(KeyCode.LeftArrow));
				_controller.SetButtonValueById(3, Input.GetKey(KeyCode.RightArrow));
				
				// Joystick button 0, Space and Return all map to the same button.
				bool keySubmit = Input.GetKey(KeyCode.JoystickButton0) || Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Return);
				_controller.SetButtonValueById(4, keySubmit);
				_controller.SetButtonValueById(6, Input.GetKey(KeyCode.F2));
			}
		}
	
		/**
		 * Returns true if Rewired is being used.
		 */
		public bool IsUsingRewired()
		{
			return _rewiredOn;
		}

		/**
		 * Returns true if a controller (i.e., not KB/Mouse) was the last thing used.
		 * If a developer wants to switch the game into some kind of "controller-only" mode, like if the game is displayed on TV, 
		 * you can call this every frame and switch UI control modes according to this method's result.
		 */
		public bool WasControllerUsed()
		{
			if (_rewiredOn)
			{
				// The player is non-null whenever _rewiredOn is true, because InitRewired only
				// sets it on after finding player 0.
				return (_player.controllers.GetLastActiveController() != null); // this isn't ideal, it's true when there is any active controller
			}
			else
			{
				return false;
			}
		}

		/**
		 * Returns the value of the given axis, from Rewired when it is on, else from Unity input.
		 */
		public float GetAxis(string axis)
		{
			if (_rewiredOn)
			{
				return _player.GetAxis(axis);
			}
			else
			{
				return Input.GetAxis(axis);
			}
		}
		
		/**
         * Returns true while the given button is held down.
         */
        // Escape key counts as BACK and CANCEL.
		public bool GetButton(string button)
		{
			// Escape is checked before Rewired or Unity input, so it counts as Back or Cancel even
			// when Rewired is off or the player has no such mapping.
			if (Input.GetKey(KeyCode.Escape))
			{
				if (button == _BACK || button == _CANCEL)
				{
					return true;
				}
			}
			
			if (_rewiredOn)
			{
				return _player.GetButton(button);
			}
			else
			{
				return Input.GetButton(button);
			}
		}

		/**
		 * Returns true if the button was pressed during the given frame.
		 */
		public bool GetButtonDown(string button)
		{
			// Same Escape rule as GetButton, using the press edge of this frame.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (button == _BACK || button == _CANCEL)
				{
					return true;
				}
			}
			
			if (_rewiredOn)
			{
				return _player.GetButtonDown(button);
			}
			else
			{
				return Input.GetButtonDown(button);
			}
		}
		
		/**
		 * Returns true if the button was released durring the given frame
		 */ 
		public bool GetButtonUp(string button)
		{
			// Same Escape rule as GetButton, using the release edge of this frame.
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				if (button == _BACK || button == _CANCEL)
				{
					return true;
				}
			}
			
			if (_rewiredOn)
			{
				return _player.GetButtonUp(button);
			}
			else
			{
				return Input.GetButtonUp(button);
			}
		}
		
		/**
		 * Returns true if the pointer started being held down during the given frame.
		 */
		public bool GetPointerDown()
		{
			return Input.GetMouseButtonDown(0);
		}
		
		/**
		 * Returns true if the pointer was pressed during the given frame.
		 */ 
		public bool GetPointerPressed()
		{
			return Input.GetMouseButton(0);
		}
		
		/**
		 * Returns true if the pointer started being released during the given frame.
		 */
		public bool GetPointerUp()
		{
			return Input.GetMouseButtonUp(0);
		}
		
		/**
		 * Gets the current mouse position in screen space.
		 */
		public Vector3 pointerPosition
		{
			get { return Input.mousePosition; }
		}
	}
}
