namespace Happy_BuYu.Common
{
    /// <summary>
    /// Arguments of PlatformBase.GetInfullTips: 0 asks for the "not enough poker money" wording.
    /// </summary>
    public class EmTips
    {
        public const int ChargeExchageTips = 0;
    }
}
