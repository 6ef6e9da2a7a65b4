using UnityEngine;
using System.Collections.Generic;

namespace FenmeLin.MultiTag.Internal
{
    // The multi-tags of one object, added by Tags.AddTag so they go with the object.
    public class TagContainer : MonoBehaviour
    {
        public List<Tag> tags = new List<Tag>();

        public bool Contains(int tagID)
        {
            foreach (Tag t in tags)
            {
                if (t.TagID == tagID)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
