/*
 * A double-ad reward that adds reward, narrowed to float, through
 * CreditJackpotData.AddSuperPhoneChips.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class GetIphoneSuperPiecePropertyHolder : IGetPropertyHolderOfDouble
    {
        public double reward;

        public void GetProperty()
        {
            DataClassHandler<CreditJackpotData>.data.AddSuperPhoneChips((float)reward);
        }
    }
}
