using UnityEngine;

namespace FenmeLin.MultiTag.Internal
{
    /// <summary>
    /// Serializable so Unity saves these three fields with the object holding the tag; changing
    /// TagFriendly leaves TagID untouched.
    /// </summary>
    [System.Serializable]
    /// <summary>
    /// Represents a tag.
    /// </summary>
    public class Tag
    {
        /// <summary>
        /// Represents a friendly name to be used within Unity. 
        /// This isn't used within the hashing, however, as that would change the result of the hash, causing confusion and broken tags.
        /// </summary>
        public string TagFriendly;

        /// <summary>
        /// The tag ID, or hash, used by the system. Note that this is an absolute, not an ID within an array.
        /// </summary>
        public int TagID;

        /// <summary>
        /// A reference colour to be used for debug text by the Multi-Tag system, or any editor extensions. 
        /// This colour will never be used within a tag, and therefore will remain assigned to that tag.
        /// </summary>
        public Color ReferenceColor;
    }
}
