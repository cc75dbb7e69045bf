namespace SharedPages
{
    /// <summary>
    /// Lets any component ask subscribed forms to clear themselves without holding a reference to
    /// them.
    /// </summary>
    public class ResetFormService
    {
        private Action resetRequested;

        /// <summary>
        /// Each page subscribes when it opens and never unsubscribes, so a new subscriber replaces
        /// the last one: RESET clears only the page on screen, not the pages left before it.
        /// </summary>
        public event Action ResetRequested
        {
            add => resetRequested = value;
            remove => resetRequested -= value;
        }

        public void CallRequestReset()
        {
            resetRequested?.Invoke();
        }
    }
}
