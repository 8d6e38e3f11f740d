namespace DragonBones {
    /// <summary>
    /// Offset mode.
    /// </summary>
    /// <version>DragonBones 5.5</version>
    /// <language>en_US</language>
    /// <private/>
    public enum OffsetMode {
        /// <private/>
        None,
        /// <private/>
        Additive,
        /// <private/>
        Override,
    }
}
