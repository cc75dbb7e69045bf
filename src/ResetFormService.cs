namespace SharedPages
{
    /// <summary>
    /// Lets any component ask subscribed forms to clear themselves without holding a reference to
    /// them.
    /// </summary>
    public class ResetFormService
    {
        public event Action ResetRequested;

        public void CallRequestReset()
        {
            ResetRequested?.Invoke();
        }
    }
}
