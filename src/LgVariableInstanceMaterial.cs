/*
 * When the owning spawn object activates it, assigns the material that sits at the same slot as
 * the first matching supported style. The material goes to the listed renderers, or to this
 * object's Renderer when none are listed. _materialSet makes the choice happen once, so later
 * activations keep it.
 */
using UnityEngine;

public class LgVariableInstanceMaterial : LgVariableInstance
{
    public Material[] materialList;
    public Renderer[] rendererList;

    private bool _materialSet = false;

    public override void OnActive(bool isActive, LgVariableSpawnObject spawn, LgVariableManager manager)
    {
        base.OnActive(isActive, spawn, manager);

        if (isActive && !_materialSet)
        {
            int index = GetStyleIndex(manager);

            if (index >= 0)
            {
                SetMaterial(index);
            }
        }
    }
    /// <summary>
    /// supportedStyles and materialList are paired by position, and an index past materialList is
    /// ignored. _materialSet is set even when no renderer or material was found, so there is no
    /// retry.
    /// </summary>
    private void SetMaterial(int index)
    {
        if (index >= materialList.Length)
        {
            return;
        }

        if (rendererList == null || rendererList.Length == 0)
        {
            Renderer renderer = GetComponent<Renderer>();
            if (renderer != null)
            {
                rendererList = new Renderer[1];
                rendererList[0] = renderer;
            }
        }

        if (rendererList != null && rendererList.Length > 0)
        {
            if (materialList[index] != null)
            {
                foreach (Renderer r in rendererList)
                {
                    r.material = materialList[index];
                }
            }
        }

        _materialSet = true;
    }
}
