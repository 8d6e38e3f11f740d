/*
 * Contract for an object that takes BuffData, starts using its buffs and disposes of them.
 */
namespace Proj_CarFactory.Buff {
    public interface IBuffOwner {
        void StartUseBuff();
        void AddBuff(BuffData buff);
        void OnDispose();
    }
}
