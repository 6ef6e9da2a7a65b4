/*
 * Each object's tags live in a TagContainer that is added on the first AddTag. Tags are compared
 * by a numeric ID derived from the name, so every call hashes the name first. Adding the same ID
 * twice has no effect, removal and HasTag do nothing harmful when no container exists, and the
 * search walks every container FindObjectsOfType returns.
 */
using UnityEngine;
using System.Collections.Generic;
using FenmeLin.MultiTag.Internal;

namespace FenmeLin.MultiTag
{
    // Several tags per object, kept as Tag entries in a TagContainer on the object.
    public static class Tags
    {
        public static void AddTag(GameObject go, string name)
        {
            TagContainer container = go.GetComponent<TagContainer>();
            if (container == null)
            {
                container = go.AddComponent<TagContainer>();
            }
            int id = GetTagID(name);
            // Two names with the same ID count as one tag, and the first name added is kept.
            if (!container.Contains(id))
            {
                Tag tag = new Tag();
                tag.TagFriendly = name;
                tag.TagID = id;
                container.tags.Add(tag);
            }
        }

        public static void RemoveTag(GameObject go, string name)
        {
            TagContainer container = go.GetComponent<TagContainer>();
            // No container means the object has no tags, so there is nothing to remove.
            if (container != null)
            {
                int id = GetTagID(name);
                container.tags.RemoveAll(t => t.TagID == id);
            }
        }

        public static bool HasTag(GameObject go, string name)
        {
            TagContainer container = go.GetComponent<TagContainer>();
            return container != null && container.Contains(GetTagID(name));
        }

        public static GameObject[] FindGameObjectsWithTag(string name)
        {
            List<GameObject> found = new List<GameObject>();
            int id = GetTagID(name);
            foreach (TagContainer container in Object.FindObjectsOfType<TagContainer>())
            {
                // Objects inactive in the hierarchy are left out.
                if (container.gameObject.activeInHierarchy && container.Contains(id))
                {
                    found.Add(container.gameObject);
                }
            }
            return found.ToArray();
        }

        // 32-bit FNV-1a over the name's UTF-16 code units, the same in every run (unlike
        // string.GetHashCode).
        private static int GetTagID(string name)
        {
            // Unchecked lets the multiply wrap modulo 2^32, and the uint result is reinterpreted
            // as an int, so IDs can be negative.
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name)
                {
                    hash ^= c;
                    hash *= 16777619;
                }
                return (int)hash;
            }
        }
    }
}
