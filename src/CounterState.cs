/*
 * Holds a count, and each increment raises StateChanged so subscribers learn the new value.
 */
namespace SharedPages;

internal class CounterState
{
    public int CurrentCount { get; private set; }

    public void IncrementCount()
    {
        CurrentCount++;
        StateChanged?.Invoke();
    }

    public event Action StateChanged;
}
