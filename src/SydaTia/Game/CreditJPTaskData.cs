/*
 * Progress record for one jackpot task: its id, current count and description.
 */
namespace SydaTia.Game
{
    public class CreditJPTaskData
    {
        public int id;
        public int current;
        public string des;

        public void UpdateDes(string name)
        {
            des = name;
        }
    }
}
