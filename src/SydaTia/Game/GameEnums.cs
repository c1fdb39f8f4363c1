/*
 * Ids for panels and events, constant keys and reward kinds shared across the game.
 */
namespace SydaTia.Game
{
    public enum UIID
    {
        /// <summary>
        /// Later members count up by one: SplashPanel is 400001, GamingPanel 400004, PrivacyPanel
        /// 400014, so inserting a member shifts every later id.
        /// </summary>
        LogoPanel = 400000,
        SplashPanel,
        GuideWordsPanel,
        WorldUIPanel,
        GamingPanel,
        MainPanel,
        MyInfoPanel,
        GetPropertyPanel,
        GuidePropertyPanel,
        DrawPanel,
        RulePanel,
        OfflinePanel,
        SettingPanel,
        ShopPanel,
        PrivacyPanel,
    }

    public enum EventID
    {
        /// <summary>
        /// Members after this follow by one: OnProfitCalced is 1001, OnOfflineBack 1003.
        /// </summary>
        OnGasAdd = 1000,
        OnProfitCalced,
        OnGuidePropertyComplete,
        OnOfflineBack,
    }

    public enum ConstType
    {
        SOUND_DEFAULT_BUTTON,
    }

    /// <summary>The int value indexes the icon, word and button tables of GetPropertyPanel.</summary>
    public enum PropertyType
    {
        Item = 0,
        Coin = 1,
        Gas = 2,
        IphonePiece = 3,
        IphoneSuperPiece = 4,
        CoinBagPiece = 5,
        TvPiece = 6,
        TvSuperPiece = 7,
    }
}
