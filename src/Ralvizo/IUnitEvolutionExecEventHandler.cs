/*
 * Event handler that runs an evolution for an int type.
 */
namespace Ralvizo {
    public interface IUnitEvolutionExecEventHandler : UnityEngine.EventSystems.IEventSystemHandler {
        void ExecEvolution(int type);
    }
}
