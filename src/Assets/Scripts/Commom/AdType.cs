namespace Assets.Scripts.Commom
{
    /// <summary>
    /// Events that the Android side sends back to AndroidUtil.
    /// </summary>
    public enum AdType
    {
        Active_showRate
    }
}
