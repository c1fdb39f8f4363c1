/*
 * A double-ad reward: GetProperty adds reward, narrowed to float, through
 * CreditJackpotData.AddCoinBagPiece.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class GetCoinBagPiecePropertyHolder : IGetPropertyHolderOfDouble
    {
        public double reward;

        public void GetProperty()
        {
            DataClassHandler<CreditJackpotData>.data.AddCoinBagPiece((float)reward);
        }
    }
}
