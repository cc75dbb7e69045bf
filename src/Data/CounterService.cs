/*
 * Holds an integer counter that only its own methods change; each increment or decrement raises
 * OnChange so subscribers learn the new Count.
 */
using SQLite;
using System;
using static System.Net.WebRequestMethods;

namespace SharedPages.Data
{
    public class CounterService
    {
        public int Count { get; private set; }

        public event Action OnChange;

       

        public void Increment()
        {
            Count++;
            NotifyStateChanged();
        }

        public void Decrement()
        {
            Count--;
            NotifyStateChanged();
        }

        private void NotifyStateChanged() => OnChange?.Invoke();
    }
}
