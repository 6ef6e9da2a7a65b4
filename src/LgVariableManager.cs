using UnityEngine;

public class LgVariableManager : MonoBehaviour
{
    public bool autoGenerate = true;
    public bool autoFinalize = true;

    public int seed;
    public bool randomizeSeed = true;


    public string[] styleList;
    public bool randomizeStyle = true;

    private LgVariableSpawnObject[] _objects;
	private LgVariableStaticProp[] _props;
    private LgVariableLinkObjects[] _links;


    private void Awake()
    {
        if (autoGenerate)
        {
            Generate(autoFinalize);
        }
    }


    /// <summary>
    /// An empty tag or no current style returns emptyIsOK. A tag starting with "*" matches when the
    /// lowercased style contains the rest of the tag, so "*tok" matches "Tokyo"; any other tag must
    /// equal the style, ignoring case.
    /// </summary>
    public bool CheckStyle(string styleTag, bool emptyIsOK = true)
    {
        if (System.String.IsNullOrEmpty(styleTag))
        {
            return emptyIsOK;
        }

        string style = GetStyle();

        if (System.String.IsNullOrEmpty(style))
        {
            return emptyIsOK;
        }

        style = style.ToLower();

        bool result = false;

        if (styleTag.StartsWith("*"))
        {
            styleTag = styleTag.Substring(1).ToLower();
            result = style.Contains(styleTag);
        }
        else
        {
            result = style == styleTag.ToLower();
        }

        return result;
    }
    public void SetStyle(string style)
    {
        styleList = new string[1];
        styleList[0] = style;
    }

    public string GetStyle()
    {
        if (styleList != null && styleList.Length > 0)
        {
            return styleList[0];
        }

        return string.Empty;
    }




	/// <summary>
	/// The seed adds frame count, unscaled time and a PlayerPrefs counter that grows by one on each
	/// call; e.g. frame 3, time 1.5 and counter 7 give (int)11.5 = 11.
	/// </summary>
	public void Generate(bool finalizeWhenDone = true)
    {
        if (randomizeSeed)
        {   
		    int seedCounter = PlayerPrefs.GetInt("lg.seed",1);
			seed = (int) (Time.frameCount + Time.unscaledTime + seedCounter);

            seedCounter++;
            PlayerPrefs.SetInt("lg.seed",seedCounter);

            PlayerPrefs.Save();
        }

		Random.seed = seed;

        if (randomizeStyle)
        {
            // With several styles, one is drawn and styleList shrinks to it, so GetStyle returns
            // that style from now on.
            if (styleList != null && styleList.Length > 1)
            {
                int val = Random.Range(0,styleList.Length);
                string style = styleList[val];
                styleList = new string[1];
                styleList[0] = style;
            }
        }


        //scan through
        _links = FindObjectsOfType<LgVariableLinkObjects>();
        // Links subscribe before any spawn object rolls, so they hear activations made during
        // _SysInit.
        foreach (LgVariableLinkObjects link in _links)
        {
            link.gameObject.SendMessage("_SysLinkInit");
        }


		_objects = FindObjectsOfType<LgVariableSpawnObject>();
		foreach (LgVariableSpawnObject obj in _objects)
		{
			obj.gameObject.SendMessage("_SysInit");
		}

		_props = FindObjectsOfType<LgVariableStaticProp>();
		foreach (LgVariableStaticProp prop in _props)
		{
			prop.OnCustomize(this);
		}


        foreach (LgVariableLinkObjects link in _links)
        {
            link.gameObject.SendMessage("_ProcessLink");
        }


		if (finalizeWhenDone)
		{
			FinalizeAndCleanup();
		}
	}

	/// <summary>
	/// Uses the objects found by the last Generate, so Generate must run first; each may destroy
	/// itself and its instance.
	/// </summary>
	public void FinalizeAndCleanup()
	{
		foreach (LgVariableSpawnObject obj in _objects)
		{
			obj.gameObject.SendMessage("_SysFinalize");
        }
	}

	public void Recalculate() //studio
	{
	}

	public void Save() //editor
	{
	}

	public void Load() //editor
	{
	}
}
