/*
 * Shared loading flag that starts true. SetLoadingState raises OnChange on every call, even with
 * an unchanged value, while assigning IsLoading directly raises nothing.
 */
using SQLite;
using System;
using static System.Net.WebRequestMethods;

namespace SharedPages.Data
{
    public class LoadingStateService
    {
        public bool IsLoading { get; set; } = true;

        public event Action OnChange;

        public void SetLoadingState(bool isLoading)
        {
            IsLoading = isLoading;
            NotifyStateChanged();
        }
        private void NotifyStateChanged() => OnChange?.Invoke();
    }
}
