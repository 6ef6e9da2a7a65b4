/*
 * Base of a spawn point that rolls once against its chance, then shows or hides an optional
 * instance. The manager sends _SysInit, which runs OnInit, rolls OnSpawnChance and activates on
 * success unless forced off. _SysFinalize later lets objects that ended inactive remove
 * themselves. Activate refuses to turn on an object that lost its roll or is forced off. OnActive
 * passes force-off counts to forceOffWhenActive, toggles the instance and raises OnActivated.
 * Subclasses supply the instance and may lower the chance.
 */
using UnityEngine;

public class LgVariableSpawnObject : MonoBehaviour
{
    public float spawnChance = 0.5f;
    /// <summary>
    /// Per-axis span of the random offset, where the sign picks the direction; e.g. x = -2 adds a
    /// value in [-2, 0].
    /// </summary>
    public Vector3 randomizeLocation = Vector3.zero;
    public bool randomizeRotation90 = false;
	/// <summary>
	/// Each listed object gets one force-off count while this one is active and loses it when this
	/// one turns off.
	/// </summary>
	public LgVariableSpawnObject[] forceOffWhenActive;

    public bool destroyOnFinal = true;
    /// <summary>
    /// Side of the square footprint drawn by the gizmo in front of the transform; it also sets how
    /// far a randomly turned spawn is shifted.
    /// </summary>
    public float areaSize = 1.0f;
	public Color gizmoColor = Color.green;

    /// <summary>
    /// Stays true until _SysInit has rolled. While it is true, ForceOff only counts and does not
    /// deactivate.
    /// </summary>
    private bool _isCalculating = true;
    private bool _isActive = false;
    private bool _canSpawn = false;

    private GameObject _instance;
    private LgVariableInstance _variableInstance;
    private LgVariableManager _manager;

    /// <summary>
    /// Number of active objects currently forcing this one off; any positive count blocks
    /// activation.
    /// </summary>
    private int _forceOff = 0;

    /// <summary>
    /// Shared scratch object created by the first _SysInit, used to turn offsets into world
    /// directions in GetSpawnPosition.
    /// </summary>
    private static GameObject _helper = null;

    public event System.Action<bool> OnActivated;

    public event System.Action OnCalculated;

    #region PUBLIC

    public bool IsActive()
    {
        return _isActive;
    }

    public bool IsCalculating()
    {
        return _isCalculating;
    }
    public GameObject GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// Caches the instance's LgVariableInstance for OnActive and OnFinalize; null clears both.
    /// </summary>
    protected void SetInstance(GameObject instance)
    {
        _instance = instance;
        _variableInstance = null;

        if (_instance != null)
        {
            _variableInstance = _instance.GetComponent<LgVariableInstance>();
        }

    }

    #endregion

    #region OVERRIDABLE

    protected virtual void OnInit()
	{
	}


    /// <summary>
    /// The instance is told whether destruction follows before it happens. Only objects with
    /// destroyOnFinal that ended inactive are destroyed, together with their instance.
    /// </summary>
    protected virtual void OnFinalize()
    {
        if (_variableInstance != null)
        {
            _variableInstance.OnFinalize(destroyOnFinal && !IsActive());
        }

        if (destroyOnFinal && !IsActive())
        {
            if (_instance != null)
            {
                Destroy(_instance);
            }

            Destroy(gameObject);
        }
    }

    protected virtual float OnSpawnChance()
    {
        return spawnChance;
    }

	/// <summary>
	/// Needs _helper from _SysInit whenever the turn is nonzero. Offsets use the axes of the
	/// original rotation: 90 shifts half areaSize left and half forward, 180 shifts a full areaSize
	/// forward, 270 shifts half right and half forward. With these shifts, a square lying in front
	/// of the pivot covers the same area after the turn; e.g. areaSize 2, 180, facing +z from the
	/// origin ends at (0,0,2).
	/// </summary>
	protected void GetSpawnPosition(Vector3 location, Vector3 rotation, out Vector3 retLocation, out Vector3 retRotation)
	{
		int degrees = 0;
		retRotation = GetSpawnRotation(rotation, out degrees);

		location = GetSpawnLocation(location);
		retLocation = location;

		//this should move it relative to the sides of the transform
		if (degrees == 90)
		{
			_helper.transform.position = location;
			_helper.transform.rotation = Quaternion.Euler(rotation);
			_helper.transform.position += -_helper.transform.right * (areaSize * 0.5f);
			retLocation = _helper.transform.position + _helper.transform.forward * (areaSize * 0.5f);
		}
		else if (degrees == 180)
		{
			_helper.transform.position = location;
			_helper.transform.rotation = Quaternion.Euler(rotation);
			retLocation = _helper.transform.position + _helper.transform.forward * areaSize;
		}
		else if (degrees == 270)
		{
			_helper.transform.position = location;
			_helper.transform.rotation = Quaternion.Euler(rotation);
			_helper.transform.position += _helper.transform.right * (areaSize * 0.5f);
			retLocation = _helper.transform.position + _helper.transform.forward * (areaSize * 0.5f);
		}
	}

	/// <summary>
	/// Adds 0, 90, 180 or 270 degrees to y with equal odds and reports the added turn; it reports 0
	/// when randomizing is off.
	/// </summary>
	private Vector3 GetSpawnRotation(Vector3 rotation,out int degrees) 
    {
        Vector3 result = rotation;
        degrees = 0;

		if (randomizeRotation90)
		{
			int rot = Random.Range(0, 4); //0 , 1, 2 , 3

			if (rot == 1)
			{
				result.y += 90.0f;
				degrees = 90;
			}
			else if (rot == 2)
			{
				result.y += 180.0f;
				degrees = 180;
			}
			else if (rot == 3)
			{
				result.y += 270.0f;
				degrees = 270;
			}
		}

        return result;
    }

    /// <summary>
    /// Each nonzero axis adds its own uniform draw between 0 and that value; zero axes draw
    /// nothing.
    /// </summary>
    private Vector3 GetSpawnLocation(Vector3 position)
    {
        Vector3 result = position;

        if (randomizeLocation.x != 0.0f)
        {
            if (randomizeLocation.x < 0.0f)
            {
                result.x += Random.Range(randomizeLocation.x,0.0f);
            }
            else
            {
                result.x += Random.Range(0.0f,randomizeLocation.x);
            }   
        }

        if (randomizeLocation.y != 0.0f)
        {
            if (randomizeLocation.y < 0.0f)
            {
                result.y += Random.Range(randomizeLocation.y, 0.0f);
            }
            else
            {
                result.y += Random.Range(0.0f, randomizeLocation.y);
            }
        }

        if (randomizeLocation.z != 0.0f)
        {
            if (randomizeLocation.z < 0.0f)
            {
                result.z += Random.Range(randomizeLocation.z, 0.0f);
            }
            else
            {
                result.z += Random.Range(0.0f, randomizeLocation.z);
            }
        }

        return result;
    }

    /// <summary>
    /// Force-off goes out before _isActive changes, so listed objects turn off first. A null entry
    /// only logs a warning. OnActivated fires last, after the instance shows the new state.
    /// </summary>
    protected virtual void OnActive(bool isActive)
	{
		foreach (LgVariableSpawnObject obj in forceOffWhenActive)
		{
            if (obj != null)
            {
                obj.ForceOff(isActive);
            }
            else
            {
                Debug.LogWarning("Trying to force off missing object (source = "+Application.loadedLevelName + "/" + gameObject.name + ")");
            }

		}

        _isActive = isActive;

        if (GetInstance() != null)
        {
            GetInstance().SetActive(isActive);

            if (_variableInstance != null)
            {
                _variableInstance.OnActive(isActive,this,_manager);
            }
        }

        if(OnActivated != null)
        {
            OnActivated(_isActive);
        }
    }

	#endregion



	#region INTERNAL

	/// <summary>
	/// Moves the transform half areaSize forward to find the footprint centre, then puts it back.
	/// </summary>
	private void OnDrawGizmosSelected()
	{
        if (areaSize > 0.0f)
        {
			Vector3 prev = transform.position;
			transform.Translate(0.0f,0.0f,areaSize * 0.5f,Space.Self);
			Vector3 loc = transform.position;
			transform.position = prev;
		
		

			Gizmos.color = gizmoColor;
			Gizmos.DrawCube(loc, new Vector3(areaSize, 1.0f, areaSize));
		}
	}

	private void OnDrawGizmos()
	{
	}


    /// <summary>
    /// The roll succeeds when the chance beats a uniform draw in [0,1], so 0 never spawns and 1
    /// nearly always does. _isCalculating clears before Activate, so objects that roll later can
    /// deactivate this one at once. If this object is forced off, it keeps _canSpawn for later
    /// Activate calls.
    /// </summary>
    private void _SysInit()
    {
        bool active = false;

		if (_helper == null)
		{
			_helper = new GameObject();
			_helper.name = "[spawn-helper]";
		}

        _manager = FindObjectOfType<LgVariableManager>();

        _isCalculating = true;
        OnInit();
		_canSpawn = OnSpawnChance() > Random.Range(0.0f,1.0f);
        if (_forceOff > 0)
        {
            active = false;
        }
        else
        {
            active = _canSpawn;
        }

        _isCalculating = false;
		Activate(active);

        if(OnCalculated != null)
        {
            OnCalculated();
        }
    }

    public LgVariableManager GetManager()
    {
        return _manager;
    }

    public bool CanSpawn()
    {
        return _canSpawn;
    }

    public bool CanActivate()
    {
        if (_forceOff != 0)
        {
            return false;
        }

        return CanSpawn();
    }
    /// <summary>
    /// OnActive runs only on a real change, so repeated calls never add extra force-off counts to
    /// forceOffWhenActive.
    /// </summary>
    public void Activate(bool setActive)
    {
        if (setActive)
        {
            if (!CanActivate())
			{
				return;
			}
        }
        if (_isActive != setActive)
        {
            OnActive(setActive);
        }
    }

	/// <summary>
	/// Counts nest, so two active sources need two releases. After the roll, any call that leaves a
	/// positive count deactivates this object. Dropping to zero does not reactivate it; that is
	/// left to Activate, e.g. from a link.
	/// </summary>
	public void ForceOff(bool forceOff)
	{
        if (forceOff)
        {
            _forceOff ++;
        }
        else
        {
            _forceOff --;
        }

        if (!_isCalculating)
        {
            if (_forceOff > 0)
            {
                Activate(false);
            }
        }
	}

    private void _SysFinalize()
    {
        OnFinalize();
    }

    #endregion
}
