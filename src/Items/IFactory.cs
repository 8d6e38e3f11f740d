/*
 * Contract pairing a FactoryCreate call with a settable ItemsBase item.
 */
namespace Proj_CarFactory.Items {
    public interface IFactory {
        void FactoryCreate();
        ItemsBase item { get; set; }
    }
}
