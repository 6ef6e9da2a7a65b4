/*
 * On the first support check, picks the first entry of list whose own OnCheckSupport passes, shows
 * its game object and hides every other entry. The choice is cached in _instance, and later
 * activations are forwarded to it; this override does not consult the switch's own style filters.
 */
using UnityEngine;

public class LgVariableInstanceSwitch : LgVariableInstance
{
    public LgVariableInstance[] list;

    private LgVariableInstance _instance;

    public override bool OnCheckSupport(LgVariableSpawnObject spawn, LgVariableManager manager)
    {
        if (_instance == null)
        {
            foreach (LgVariableInstance inst in list)
            {
                if (_instance == null && inst.OnCheckSupport(spawn,manager))
                {
                    _instance = inst;
                    _instance.gameObject.SetActive(true);
                }
                else
                {
                    inst.gameObject.SetActive(false);
                }
            }
        }

        // While nothing matches, _instance stays null, so the scan runs again on the next call.
        return _instance == null ? false : true;
    }


    public override void OnActive(bool isActive, LgVariableSpawnObject spawn, LgVariableManager manager)
    {
        if (_instance != null)
        {
            _instance.OnActive(isActive, spawn, manager);
        }
    }
}
