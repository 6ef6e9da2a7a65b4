/*
 * Scene prop the manager customizes during Generate. It stays active with probability
 * randomizeActive and, when kept, shifts its local position by a random per-axis offset. It has no
 * instance, style check or force-off.
 */
using UnityEngine;


public class LgVariableStaticProp : MonoBehaviour
{
	public float randomizeActive = 1.0f;
	public Vector3 randomizeLocation = Vector3.zero;

	virtual public void OnCustomize(LgVariableManager manager)
	{
		// randomizeActive 0 always hides the prop and 1 nearly always keeps it.
		bool setActive = randomizeActive > Random.Range(0.0f,1.0f);
		if (setActive)
		{
            gameObject.SetActive(true);
			transform.localPosition = GetRandomizedLocation(transform.localPosition);
		}
		else
		{
            gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// The sign of each axis picks the direction; e.g. z = 0.5 adds a value in [0, 0.5]. Zero axes
    /// stay unchanged and draw no random number.
    /// </summary>
    protected Vector3 GetRandomizedLocation(Vector3 position)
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
}
