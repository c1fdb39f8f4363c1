/*
 * A reward that GetPropertyMgr grants by calling GetProperty after a watched ad.
 */
namespace SydaTia.Game
{
    public interface IGetPropertyHolder
    {
        void GetProperty();
    }
}
