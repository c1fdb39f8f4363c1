/*
 * GetProperty adds reward to GameData's gas, which flags it dirty and sends OnGasAdd.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class GetGasPropertyHolder : IGetPropertyHolder
    {
        public BigInteger reward;

        public void GetProperty()
        {
            DataClassHandler<GameData>.data.AddGas(reward);
        }
    }
}
