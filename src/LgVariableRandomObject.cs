/*
 * Spawn object that, on activation, instantiates one prefab drawn at random from those whose
 * LgVariableInstance accepts the current style. Prefabs without one always qualify. The spawn
 * chance drops to zero when no prefab qualifies. The instance is created only once, placed with
 * the base class's random offset and turn, and then initialized and activated.
 */
using UnityEngine;

public class LgVariableRandomObject : LgVariableSpawnObject
{
    public GameObject[] prefabs;
    /// <summary>
    /// Returns the base chance as soon as one prefab qualifies; an empty prefabs array, or one with
    /// no qualifying prefab, gives 0.
    /// </summary>
    protected override float OnSpawnChance()
    {
        float result = base.OnSpawnChance();
        if (result > 0.0f)
        {
            foreach (GameObject obj in prefabs)
            {
                LgVariableInstance inst = obj.GetComponent<LgVariableInstance>();
                if (inst != null)
                {
                    if (inst.CheckSupport(this,GetManager()))
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
        }

        return 0.0f;
    }
    protected override void OnActive(bool isActive)
    {
        base.OnActive(isActive);

        // Because of the GetInstance() == null check, spawning happens only on the first
        // activation; later ones just toggle the existing instance in the base class.
        if (isActive && prefabs.Length > 0 && GetInstance() == null)
        {
            //validate index before pulling from random

            int[] validIndexes = new int[prefabs.Length];
            int count = 0; 

            // The first count entries of validIndexes hold the qualifying slots. E.g. with three
            // prefabs where only the second fails, they are 0 and 2 with count 2, and
            // Random.Range(0,2) returns 0 or 1.
            for (int i = 0; i < validIndexes.Length;i++)
            {
                LgVariableInstance obj = prefabs[i].GetComponent<LgVariableInstance>();
                if (obj != null)
                {
                    if (obj.CheckSupport(this,GetManager()))
                    {
                        validIndexes[count] = i;
                        count++;
                    }
                }
                else
                {
                    validIndexes[count] = i;
                    count++;
                }

            }

            int val = Random.Range(0,count);
            GameObject inst = CreateInstance(validIndexes[val]);
            SetInstance(inst);
            // base.OnActive ran while there was no instance yet, so the new instance's OnInit and
            // OnActive are called here.
            LgVariableInstance variableInstance = inst.GetComponent<LgVariableInstance>();
            if (variableInstance != null)
            {
                variableInstance.OnInit();
                variableInstance.OnActive(true,this,GetManager());
            }
        }
    }

    /// <summary>
    /// Starting at prefabSlot, steps forward, wrapping to 0, until a prefab passes its style check
    /// or has no LgVariableInstance. It then spawns that prefab at this transform's offset position
    /// and turn.
    /// </summary>
    private GameObject CreateInstance(int prefabSlot)
    {
        GameObject prefab = null;

        //make sure to spawn if current slot fails..
        while (prefab == null)
        {
            LgVariableInstance obj = prefabs[prefabSlot].GetComponent<LgVariableInstance>();
            if (obj != null)
            {
                if (obj.CheckSupport(this,GetManager()))
                {
                    prefab = obj.gameObject;
                }
                else
                {
                    prefabSlot ++;
                    if (prefabSlot >= prefabs.Length)
                    {
                        prefabSlot = 0;
                    }
                }
            }
            else
            {
                prefab = prefabs[prefabSlot];
            }

        }


        Vector3 loc;
        Vector3 rot;
        GetSpawnPosition(transform.position,transform.eulerAngles,out loc,out rot);
        return Instantiate(prefab,loc,Quaternion.Euler(rot));
	}
}
