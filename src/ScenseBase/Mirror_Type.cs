namespace ScenseBase
{
    /// <summary>
    /// 镜像方式: OnX reflects X about the center (x' = 2cx - x), OnY reflects Y.
    /// </summary>
    public enum Mirror_Type
    {
        OnX,
        OnY
    }
}
