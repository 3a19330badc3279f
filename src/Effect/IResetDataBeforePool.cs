/*
 * Declares one parameterless method for implementers to reset their own data.
 */
namespace Effect
{
    public interface IResetDataBeforePool
    {
        void ResetDataBeforePool();
    }
}
