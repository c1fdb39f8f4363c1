/*
 * Same signature, kept separate so GetPropertyMgr queues double rewards apart.
 */
namespace SydaTia.Game
{
    public interface IGetPropertyHolderOfDouble
    {
        void GetProperty();
    }
}
