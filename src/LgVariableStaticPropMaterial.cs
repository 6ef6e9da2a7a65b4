/*
 * Static prop that, when kept active, also paints its renderers with the material paired by
 * position with the first entry of styleList that the manager accepts. It uses its own style list.
 * _materialSet keeps a later customize from repainting it.
 */
using UnityEngine;

public class LgVariableStaticPropMaterial : LgVariableStaticProp
{
    public string[] styleList;
    public Material[] materialList;
    public Renderer[] rendererList;

    private bool _materialSet = false;
    private LgVariableManager _manager;

    public override void OnCustomize(LgVariableManager manager)
    {
        _manager = manager;

        base.OnCustomize(manager);

        // activeSelf is read after the base roll, so a prop that the roll hid keeps its material.
        if (gameObject.activeSelf)
        {
            if(!_materialSet)
            {
                int index = GetStyleIndex(manager);
                if (index >= 0)
                {
                    SetMaterial(index);
                }
            }
        }
    }


    /// <summary>
    /// An empty or null entry counts as a match, so it wins once reached; e.g. {"*tok", ""} with
    /// style "London" returns 1.
    /// </summary>
    private int GetStyleIndex(LgVariableManager manager)
    {
        int result = 0;

        foreach(string tag in styleList)
        {
            if (manager.CheckStyle(tag))
            {
                return result;
            }

            result ++;
        }

        return -1;
    }

    /// <summary>
    /// If no renderers are listed, this object's Renderer is cached into rendererList. An index
    /// past materialList, or a null slot, changes nothing but still marks the prop as set.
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
            if(renderer != null)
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
