/*
 * A double-ad reward that adds reward, narrowed to float, through CreditJackpotData.AddPhoneChips.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class GetIphonePiecePropertyHolder : IGetPropertyHolderOfDouble
    {
        public double reward;

        public void GetProperty()
        {
            DataClassHandler<CreditJackpotData>.data.AddPhoneChips((float)reward);
        }
    }
}
