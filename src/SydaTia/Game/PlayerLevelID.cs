/*
 * Names the level value 5 as lv5.
 */
namespace SydaTia.Game
{
    public static class PlayerLevelID
    {
        public const int lv5 = 5;
    }
}
