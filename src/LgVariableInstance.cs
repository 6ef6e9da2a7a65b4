using UnityEngine;

public class LgVariableInstance : MonoBehaviour
{
    public string styleRootFilter; //Filter spawn to global style (example "tokyo" or "london")
    public string[] supportedStyles;

    public bool CheckSupport(LgVariableSpawnObject spawn, LgVariableManager manager)
    {
        return OnCheckSupport(spawn, manager);
    }

    /// <summary>
    /// Returns the position of the first tag in supportedStyles that the manager accepts, or -1 if
    /// none matches; e.g. tags {"tokyo","london"} with style "london" give 1.
    /// </summary>
    public int GetStyleIndex(LgVariableManager manager)
    {
        int result = 0;

        foreach (string tag in supportedStyles)
        {
            if (manager.CheckStyle(tag))
            {
                return result;
            }

            result++;
        }

        return -1;
    }




    /// <summary>
    /// The root filter must pass first. With no supportedStyles the object fits any style;
    /// otherwise at least one tag must match.
    /// </summary>
    public virtual bool OnCheckSupport(LgVariableSpawnObject spawn, LgVariableManager manager)
    {
        if (!string.IsNullOrEmpty(styleRootFilter))
        {
            if (!manager.CheckStyle(styleRootFilter))
            {
                return false;
            }
        }

        if (supportedStyles == null || supportedStyles.Length == 0)
        {
            return true;
        }

        foreach (string styleTag in supportedStyles)
        {
            if (manager.CheckStyle(styleTag))
            {
                return true;
            }
        }

        return false;
    }

    public virtual void OnActive(bool isActive, LgVariableSpawnObject spawn, LgVariableManager manager)
    {
    }

    /// <summary>
    /// The flag is true when the owning spawn object is about to destroy the instance.
    /// </summary>
    public virtual void OnFinalize(bool destroyPending)
    {
    }
    public virtual void OnInit()
    {
    }
}
