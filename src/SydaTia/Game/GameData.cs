/*
 * Saved game state that keeps gas as a string, parsed to BigInteger on each read; AddGas stores
 * the sum, flags the data dirty and sends OnGasAdd.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class GameData : DataClass
    {
        public int maxLevel = 1;
        public string gas = "0";

        public BigInteger GetGasCount()
        {
            return new BigInteger(gas);
        }

        public void AddGas(BigInteger count)
        {
            gas = (GetGasCount() + count).ToString();
            SetDataDirty();
            TSingleton<EventSystem>.S.Send(EventID.OnGasAdd);
        }
    }
}
