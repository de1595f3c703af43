/*
 * A serializable record pairing a UIView id with a prefab path and a PoolOnLoad flag.
 */
using System;

[Serializable]
public class UIData
{
    public UIView Id;
    public string perfabPath;
    public bool PoolOnLoad;
}
