/*
 * Makes one spawn object's active state follow another's, inverted when flipLink is set. The
 * manager sends _SysLinkInit before spawn objects roll, so the OnActivated subscription exists in
 * time. The handler ignores events until _ProcessLink, sent after objects and props are set up,
 * applies the link once.
 */
using UnityEngine;

public class LgVariableLinkObjects : MonoBehaviour
{
    public LgVariableSpawnObject linkedObject;
    public LgVariableSpawnObject sourceObject;
	public bool flipLink;

    private bool _processing = false;

	void _SysLinkInit()
	{
		if (linkedObject == null)
		{
			linkedObject = GetComponent<LgVariableSpawnObject>();
		}

        if (sourceObject != null)
        {
            sourceObject.OnActivated += onActivatedSource;
        }
	}

    void _ProcessLink()
    {
        _processing = true;

        if (linkedObject != null && sourceObject != null)
        {
            UpdateLink();
        }
    }
    void onActivatedSource(bool active)
    {
        if (_processing && linkedObject != null)
        {
            UpdateLink();
        }
    }
    /// <summary>
    /// Activate(true) still fails when the linked object lost its own roll or is forced off, so a
    /// link can hide any object but only show one that may spawn.
    /// </summary>
    void UpdateLink()
    {
		if (flipLink)
		{
			linkedObject.Activate(sourceObject.IsActive() == false);
		}
		else
		{
			linkedObject.Activate(sourceObject.IsActive() == true);
		}

    }
}
