namespace CalsaLio.GameplayUI.RedirectLinks
{
    /// <summary>
    /// Where a redirect link leads; serialized as ints, so keep the values stable.
    /// </summary>
    public enum RedirectLinkType
    {
        Website = 0,
        Facebook = 1,
        Instagram = 2,
        Twitter = 3,
        YouTube = 4,
    }
}
