/*
 * Contract for one core-loop state: variable and fixed timestep updates, plus handling of the back
 * action.
 */
namespace Client.CoreLoop
{
    public interface ICoreLoopState
    {
        void Update(float deltaTime);

        void FixedUpdate(float fixedDeltaTime);

        void HandleBackAction();
    }
}
