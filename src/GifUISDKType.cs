/// <summary>Values GifUI.showByType takes as the pack's former price.</summary>
public enum GifUISDKType
{
    GUST_USE_PRICE = 10,    // the reward pack's crossed-out price, as GameOverUI and ResurrectUI pass it
}
