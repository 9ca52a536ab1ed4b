using UnityEngine;

/// <summary>
/// Two separate colors for the same block type, for when it is above and below
/// </summary>
[System.Serializable]
public class BlockColor
{
    /// <summary>
    /// Serializable, so Unity shows both colours in the inspector for designers to set.
    /// </summary>
    public Color blockColorAbove;             // color when block is above
    public Color blockColorBelow;             // color when block is below
}
