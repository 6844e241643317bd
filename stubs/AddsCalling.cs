// Stand-in for the game's ad service: it shows no ad.
public static class AddsCalling
{
    public static void AllAds()
    {
    }
}
