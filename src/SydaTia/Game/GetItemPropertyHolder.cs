/*
 * Grants exactly as GetCoinPropertyHolder does and also carries an icon string.
 */
namespace SydaTia.Game
{
    public class GetItemPropertyHolder : GetCoinPropertyHolder
    {
        public string icon;
    }
}
