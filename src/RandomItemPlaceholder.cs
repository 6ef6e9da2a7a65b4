/*
 * Marks spots where an item may be placed. InitPlaceholders runs Init on each active placeholder.
 * A backup placeholder hides itself and its backUpRoot when another placeholder exists; otherwise
 * it becomes the static _backUp that DiscardPlaceholders later hides. AssignPlaceholder moves an
 * item onto the spot, hides the scene object it replaces and marks the spot so
 * GetRandomPlaceholder skips it.
 */
using UnityEngine;

public class RandomItemPlaceholder : MonoBehaviour 
{
    public GameObject replaceInSceneItem;
    public bool isBackupPlaceholder = false;
    public GameObject backUpRoot;

    private bool _isAssigned = false;

    private static RandomItemPlaceholder _backUp = null;

    void Init()
    {
        if (isBackupPlaceholder)
        {
            RandomItemPlaceholder[] list = GameObject.FindObjectsOfType<RandomItemPlaceholder>();

            // The search returns this object too, so a length above one means another placeholder
            // exists. Since the search returns only active objects, the hidden backup also drops
            // out of later picks.
            if (list.Length > 1)
            {
                if (backUpRoot != null)
                {
                    backUpRoot.SetActive(false);
                }

                gameObject.SetActive(false);
                return;
            }
            else
            {
                _backUp = this;
            }
        }
    }


    public static void InitPlaceholders()
    {
        RandomItemPlaceholder[] list = GameObject.FindObjectsOfType<RandomItemPlaceholder>();

        foreach (RandomItemPlaceholder res in list)
        {
            res.Init();
        }
    }

    /// <summary>
    /// Does nothing unless a backup took the role in Init.
    /// </summary>
    public static void DiscardPlaceholders()
    {
        if (_backUp != null)
        {
            if (_backUp.backUpRoot != null)
            {
                _backUp.backUpRoot.SetActive(false);
            }

            _backUp.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Picks among active placeholders not yet assigned, so call it after InitPlaceholders. With
    /// none found, indexing the empty array throws.
    /// </summary>
    public static RandomItemPlaceholder GetRandomPlaceholder()
    {
        RandomItemPlaceholder[] list = System.Array.FindAll(GameObject.FindObjectsOfType<RandomItemPlaceholder>(), p => !p._isAssigned);
        return list[Random.Range(0,list.Length)];
    }

    /// <summary>
    /// Only world position and rotation are copied; the item keeps its parent.
    /// </summary>
    public void AssignPlaceholder(GameObject item)
    {
        if (replaceInSceneItem != null)
        {
            replaceInSceneItem.SetActive(false);
        }

        item.transform.position = transform.position;
        item.transform.rotation = transform.rotation;
        _isAssigned = true;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawSphere(transform.position,0.05f);
    }

}
