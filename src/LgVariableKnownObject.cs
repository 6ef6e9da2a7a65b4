/*
 * Spawn object for an instance that is already placed in the scene instead of spawned from a
 * prefab. During init it registers the instance, runs its LgVariableInstance.OnInit, moves it by
 * the base class's random offset and turn, and hides it until the spawn roll activates it.
 */
using UnityEngine;

public class LgVariableKnownObject : LgVariableSpawnObject
{
	public GameObject instance;

	protected override void OnInit()
	{
		base.OnInit();

		SetInstance(instance);

		if (instance != null)
		{
            LgVariableInstance variableInstance = instance.GetComponent<LgVariableInstance>();
            if (variableInstance != null)
            {
                variableInstance.OnInit();
            }

			Vector3 loc;
			Vector3 rot;
			GetSpawnPosition(instance.transform.position,instance.transform.eulerAngles,out loc,out rot);

			instance.transform.position = loc;
			instance.transform.eulerAngles = rot;
			instance.SetActive(false);
		}
	}

    /// <summary>
    /// Runs the style check only when the base chance is positive; an instance without an
    /// LgVariableInstance keeps the base chance.
    /// </summary>
    protected override float OnSpawnChance()
    {
        float result = base.OnSpawnChance();
        if (result > 0.0f)
        {
            if (GetInstance() != null)
            {
                LgVariableInstance variableInstance = GetInstance().GetComponent<LgVariableInstance>();
                if (variableInstance != null)
                {
                    if (!variableInstance.CheckSupport(this, GetManager()))
                    {
                        result = 0.0f;
                    }
                }
            }
        }
        return result;
    }

	protected override void OnActive(bool isActive)
	{
		base.OnActive(isActive);
	}
}
